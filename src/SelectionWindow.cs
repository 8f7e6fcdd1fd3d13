/*
 * Animates the selection window's vertical scale. It grows while its Image is enabled, and shrinks
 * at double speed once the talk controller sets select_window_flag. When the shrink ends, it hides
 * the window and re-enables the message window button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectionWindow : MonoBehaviour
{
    public Talk_Controller_Designation talk;
    public GameObject messageWindow;
    public GameObject A_Button2;
    public GameObject B_Button2;
    public GameObject A_Button;
    public GameObject B_Button;
    public GameObject C_Button;

    private float seed = 2.0f;
    private float scaleUp = 0.2f;

    // Use this for initialization
    void Start()
    {
     
    }

    // Update is called once per frame
    void Update () {

        if(GetComponent<Image>().enabled)
        {
            if (transform.localScale.y <= 1f)
            {
                scaleUp += seed * Time.deltaTime;
                transform.localScale = new Vector3(1f, scaleUp, 1f);
            }
        }
        
        if(talk.select_window_flag)
        {
            // The shrink rate is 4 units per second, so going from 1.0 down to 0.2 takes about 0.2
            // s, against 0.4 s to grow.
            scaleUp -= seed * 2.0f * Time.deltaTime;
            transform.localScale = new Vector3(1f, scaleUp, 1f);
            if(transform.localScale.y <= 0.2f)
            {
                talk.select_window_flag = false;
                GetComponent<Image>().enabled = false;
                messageWindow.GetComponent<Button>().enabled = true;
            }
        }
    }
}
