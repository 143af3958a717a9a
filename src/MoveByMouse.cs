/*
 * Drives the player tank from the keyboard each frame. W and S move it along its own forward axis,
 * scaled by Speed, and advance the wheel and tread animation. A and D turn it two degrees per
 * frame. Input is ignored once EventManager reports a win or a loss. Awake publishes the component
 * as the static Instance, which the pause menu's restart handler uses to re-enable it, reattach
 * the main camera and put the tank back at its start placement.
 */
using UnityEngine;

public class MoveByMouse: MonoBehaviour {
    public float Speed;

    public Transform RotationBody;
    public Transform[] Wheels;
    public Renderer Treads;
    public Transform Body;

    public Transform Root;

    private float _YRotation;
    private Vector3 _Direction;
    private bool _IsRotating;
    private bool _ResetControls;

    public Transform LeftTread;
    public Transform RightTread;

    private float _WheelAngle=1.0f;
    private float _TreadOffset=0.1f;

    public float speed=1.0f;

    //cam settings
    private Vector3 _LeftCamPos=new Vector3(5.0f,12.0f,0.0f);
    private Vector3 _LeftCamRot=new Vector3(45.0f,270.0f,0.0f);
    private Vector3 _RightCamPos=new Vector3(-5.0f,12.0f,0.0f);
    private Vector3 _RightCamRot=new Vector3(45.0f,90.0f,0.0f);
    private Vector3 _UpCamPos=new Vector3(0.0f,12.0f,-5.0f);
    private Vector3 _UpCamRot=new Vector3(45.0f,0.0f,0.0f);
    private Vector3 _DownCamPos=new Vector3(0.0f,12.0f,5.0f);
    private Vector3 _DownCamRot=new Vector3(45.0f,180.0f,0.0f);

    private float _LeftRotation=165.0f;
    private float _RightRotation=345.0f;
    private float _UpRotation=255.0f;
    private float _DownRotation=75.0f;

    public Vector3 CamPos;
    public Vector3 CamRot;

    public float rotationspeed=10.0f;

    public static MoveByMouse Instance;
    void Awake() 
    {
        Instance = this;
    }

    /// <summary>
    /// The camera is reparented only when it has no parent. Its local position and rotation then
    /// come from the up-view preset, so the view is placed relative to whatever parent it has.
    /// </summary>
    public void Restart() {
        this.enabled=true;
        if(Camera.main.transform.parent==null) {
            Camera.main.transform.parent=this.gameObject.transform;
        }
        this.gameObject.transform.position=new Vector3(165.0f,0.0f,128.0f);

        Camera.main.transform.localPosition=_UpCamPos;
        Camera.main.transform.localRotation=Quaternion.Euler(_UpCamRot);
    }

    /// <summary>
    /// Called once per Move, so holding W and S together advances the animation twice in a frame.
    /// Each call adds 2.25 degrees to the wheel angle and 0.05 to the tread offset: after 40 calls
    /// the wheels sit at 91 degrees and the texture is shifted by -2.1 in v.
    /// </summary>
    void RotateWheels() 
    {
        _WheelAngle+=2.25f;
        _TreadOffset+=0.05f;
        foreach(Transform t in Wheels) {
            // Every wheel gets the same absolute angle rather than a relative turn.
            t.transform.localRotation=Quaternion.Euler(_WheelAngle,0,0);
        }

        Treads.material.mainTextureOffset=new Vector2(0.0f,-_TreadOffset);
    }

    /// <summary>
    /// Translate works in local space, so the direction follows the tank's facing; with Speed 0.5,
    /// one W frame moves half a unit forward.
    /// </summary>
    void Move(Vector3 direction) 
    {
        this.transform.Translate(direction*Speed);
        RotateWheels();
    }

    void Update() 
    {
        // While either flag is set, there is no movement or wheel animation; the pause menu's
        // restart clears both.
        if(EventManager.Instance.LoseGame || EventManager.Instance.WinGame) {
            return;
        }

        if(Input.GetKey(KeyCode.W)) {
            Move(Vector3.forward);
        }

        if(Input.GetKey(KeyCode.S)) {
            Move(-Vector3.forward);
        }

        if(Input.GetKey(KeyCode.A)) {
            this.transform.Rotate(-Vector3.up*2,Space.Self);
        }

        if(Input.GetKey(KeyCode.D)) {
            this.transform.Rotate(Vector3.up*2,Space.Self);
        }
    }
}
