/*
 * Hint trigger. When the player enters it outside a fight, the camera glides to a fixed view of
 * the Gronk character, whose speech switches to the hint text array. TurnOff later glides the
 * camera back to the saved view and restores the speech layout and navigation. Awake publishes the
 * Instance and then deactivates the object, so it stays hidden until something activates it.
 */
using UnityEngine;

public delegate void OnCamMoveDone();
public class QuestionBlock:MonoBehaviour 
{
    public static QuestionBlock Instance;
    void Awake() 
    {
        Instance=this;
        this.gameObject.SetActive(false);
    }


    public Vector3 OldPos;
    public Vector3 OldRot;

    void OnTriggerEnter(Collider other) 
    {
        // A running CountDown on the event manager marks a fight in progress; the player's hint is
        // refused with a one-second message.
        if(other.collider.CompareTag("Player") && EventManager.Instance.IsInvoking("CountDown")) {
            GronkSpeak.Instance.Talk();
            GronkSpeak.Instance.SpeechText="You can't get hints during fights!";
            GronkSpeak.Instance.Invoke("Silence",1.0f);
            return;
        }
        if(other.collider.CompareTag("Player")) {
            this.GetComponent<TalkBubble>().enabled=false;
            // The camera's world pose is saved here so TurnOff can return to it.
            OldPos=Camera.main.transform.position;
            OldRot=Camera.main.transform.rotation.eulerAngles;
            MenuManager.Instance.RemoveExistingMenus();
            CameraController.Instance.MoveGameCam(new Vector3(165.3505f,3.519876f,128.3507f),new Vector3(18.96964f,42.10258f,0.005304818f),delegate() {
                EventManager.Instance.Gronk.SetBool("panic",false);
                GronkSpeak gronkSpeak=EventManager.Instance.Gronk.gameObject.GetComponent<GronkSpeak>();
                gronkSpeak.ShowTextArray=true;
                gronkSpeak.Invoke("Talk",1.0f);
                // The speech box moves from the -75, 250 layout that TurnOff restores to -100,
                // 300, and its text rect shifts 5 left; TurnOff undoes the shift by adding 5.
                gronkSpeak.X=-100;
                gronkSpeak.Y=300;
                gronkSpeak.TextRect.x-=5;
            },1);
        }
    }
    public void TurnOff() 
    {
        // Ignored during a fight, so the camera stays put until this is called again outside one.
        if(EventManager.Instance.IsInvoking("CountDown")) {
            return;
        }
        CameraController.Instance.MoveGameCam(OldPos,OldRot,delegate() {
            GronkSpeak gronkSpeak=EventManager.Instance.Gronk.gameObject.GetComponent<GronkSpeak>();
            gronkSpeak.Silence();
            gronkSpeak.ShowTextArray=false;
            gronkSpeak.X=-75;
            gronkSpeak.Y=250;
            gronkSpeak.TextRect.x+=5;
            EventManager.Instance.ResetNavigation();
        },1);
    }
}
