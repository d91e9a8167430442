using UnityEngine;
using TMPro;

public class IntegerToText : MonoBehaviour
{
    private Character player;
    public TextMeshProUGUI valueText;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("PlayerMaster").GetComponent<Character>();
    }

    // Update is called once per frame
    void Update()
    {
        valueText.text = player.countX.ToString();

        // At 4 a label with a smaller font replaces the number; the font size is not restored
        // afterwards.
        if(player.countX == 4){
            valueText.fontSize = 0.3f;
            valueText.text = "Can Grab Barrier";
        }
            

    }
}
