/*
 * Third-person camera rig. This transform follows the target and holds the yaw, the pivot holds
 * the tilt, and cameraTrans, the main camera's parent, is slid along its local z for distance.
 * Each FixedUpdate follows the target, then rotates from input unless holdCamera is set, then
 * eases the pivot, distance and FOV toward the active CameraState. The distance is shortened by
 * collision rays. Start builds a default state from the camera as it is placed in the scene, and
 * ChangeState swaps states by id.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraManager : MonoBehaviour {

    public bool holdCamera;
    public bool addDefualtAsNormal;
    public static CameraManager singelton;

    [SerializeField]
    float moveSpeed = 5;
    [SerializeField]
    float turnSpeed = 1.5f;
    [SerializeField]
    float turnSpeedController = 5.5f;
    [SerializeField]
    float turnSmooth = 0.1f;

    [SerializeField]
    List<CameraState> cameraStates = new List<CameraState>();


    [HideInInspector]
    public Transform pivot;
    [HideInInspector]
    public Transform cameraTrans;

    public Transform target;
    Vector3 targetPosition;

    public Vector3 targetPosOffset;

    public string activeStateID;

    //rotation Chart
    float x;
    float y;

    float lookAngle;
    float tiltAngle;
    float offsetY;
    float offsetX;

    float smoothX;
    float smoothY;
    float smoothXvelocity;
    float smoothYvelocity;


    [SerializeField]
    bool isController;

    public LayerMask ignoreLayers;

    //Current State Vars
    CameraState activeState;
    CameraState defualtState;

    public bool lockCursor;

    private void Awake()
    {
        singelton = this;
    }

    void Start () {

        if (Camera.main == null)
        {
            Debug.LogError("There is No Camera Taged as Main Camera");
        }

        // The hierarchy must be pivot, then cameraTrans, then the main camera, each the child of
        // the one before.
        cameraTrans = Camera.main.transform.parent;
        pivot = cameraTrans.transform.parent;

        // The default pivotPosition is left at zero, so states using the default position ease the
        // pivot to its local origin.
        CameraState defualt = new CameraState();
        defualt.id = "defualt";
        defualt.minAngle = 15;
        defualt.maxAngle = 60;
        defualt.cameraFov = Camera.main.fieldOfView;
        defualt.cameraZ = cameraTrans.localPosition.z;
        defualtState = defualt;

        // CameraState is a class, so the listed entry and defualtState are one object; renaming it
        // makes activeStateID "Normal".
        if (addDefualtAsNormal){
            cameraStates.Add(defualtState);
            defualtState.id = "Normal";
        }

        activeState = defualtState;
        activeStateID = activeState.id;

        if (lockCursor){
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        transform.rotation = Quaternion.Euler(0,180,0);

	}
	
	
	void FixedUpdate () {

        if (target){
            targetPosition = target.position + targetPosOffset;
        }

        CameraFollow();

        if (!holdCamera){
            HandleRotation();
        }

        FixedPosition();
      
	}

    void HandleRotation(){

        if (Application.platform == RuntimePlatform.WindowsEditor){
            x = Input.GetAxis("Mouse X") + offsetX;
            y = Input.GetAxis("Mouse Y") + offsetY;
        }


        if (Application.platform == RuntimePlatform.Android && Input.touchCount > 0){
            Touch touch = Input.GetTouch(0);
            // Only a drag on the right half below turns the camera; any other touch stops it.
            x = 0;
            y = 0;

            switch(touch.phase){
                case TouchPhase.Moved:
                    if(touch.position.x > Screen.width/2){
                        x = touch.deltaPosition.x * 0.1f + offsetX;
                        y = touch.deltaPosition.y * 0.1f + offsetX;
                    }
                    break;
                case TouchPhase.Ended:
                    x =0;
                    y = 0f;
                    break;
                    
      
            }
                
        }

        // The controller speed replaces turnSpeed, which is 5.5 against 1.5 by default.
        float speed = turnSpeed;

               
        if(isController)
            speed = turnSpeedController;

        // SmoothDamp eases toward the input over about turnSmooth seconds; 0 uses the raw input.
        if(turnSmooth>0){
            smoothX = Mathf.SmoothDamp(smoothX, x, ref smoothXvelocity, turnSmooth);
            smoothY = Mathf.SmoothDamp(smoothY, y, ref smoothYvelocity, turnSmooth);
        }else{
            smoothX = x;
            smoothY = y;
        }

        lookAngle += smoothX * speed;

        // Past ±360 the angle resets to 0, which keeps the float from growing without bound.
        if (lookAngle > 360f){
            lookAngle = 0;
        }

        if (lookAngle < -360){
            lookAngle = 0;
        }

        transform.rotation = Quaternion.Euler(0, 180, 0);
        transform.rotation = Quaternion.Euler(0, lookAngle, 0);

        // Subtracting means upward input gives a negative X rotation; the default state limits it
        // to -15..60 degrees.
        tiltAngle -= smoothY * speed;
        tiltAngle = Mathf.Clamp(tiltAngle, -activeState.minAngle, activeState.maxAngle);

        pivot.localRotation = Quaternion.Euler(tiltAngle,0,0);

    }

    void CameraFollow(){
        Vector3 targetPos = Vector3.Lerp(transform.position,targetPosition,Time.deltaTime * moveSpeed);
        transform.position = targetPos;
    }

    /// <summary>
    /// Returns the first state whose id matches, or null.
    /// </summary>
    CameraState GetState(string id)
    {
        CameraState retVal = null;

        for (int i = 0; i < cameraStates.Count; i++){
            if(id == cameraStates[i].id){
                retVal = cameraStates[i];
                break;
            }
        }

        return retVal;
    }

    public void ChangeState(string id)
    {
        // An unknown id or the current id leaves the active state unchanged.
        if(activeState.id != id){
           CameraState target = GetState(id);
            if (target != null){
                activeState = target;
                activeStateID = activeState.id;
            }
        }
    }


    void FixedPosition()
    {
        Vector3 targetPivotPos = activeState.useDefualtPosition ? defualtState.pivotPosition :
            activeState.pivotPosition;

        // In FixedUpdate, Time.deltaTime is the fixed step, so at 0.02 s each step closes 10% of
        // the gap.
        pivot.localPosition = Vector3.Lerp(pivot.localPosition, targetPivotPos, 
            Time.deltaTime*5);

        float targetCameraZ = activeState.useDefualtCameraZ ? defualtState.cameraZ :
            activeState.cameraZ;

        float targetZ = targetCameraZ;
        // targetZ starts at the wanted distance and is only overwritten when a ray hits.
        CameraCollision(targetCameraZ, ref targetZ);

        Vector3 cameraPos = cameraTrans.localPosition;
        cameraPos.z = Mathf.Lerp(cameraPos.z, targetZ, Time.deltaTime*5);
        cameraTrans.localPosition = cameraPos;

        float targetFov = activeState.useDefualtFov ? defualtState.cameraFov :
            activeState.cameraFov;

        // A state with a FOV under 1, such as an unset 0, is given 2.
        if (targetFov < 1)
            targetFov = 2;

        Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, targetFov, Time.deltaTime*5);

    }

    void CameraCollision(float targetZ,ref float actualZ)
    {
        // With cameraZ at -4, distance is 4 and the four steps are 1 unit each.
        float distance = Mathf.Abs(targetZ);


        int steps = 4;
        float stepDistance = distance / steps;

        RaycastHit hit;

        Vector3 pivotPoint = pivot.position;
        Vector3 dir = -pivot.forward;

        Debug.DrawRay(pivotPoint, dir * distance, Color.blue);

        // ignoreLayers is passed as the mask of layers that can be hit. A wall 3 units behind the
        // pivot gives actualZ = -(3/1.5) = -2.
        if (Physics.Raycast(pivotPoint, dir, out hit, distance, ignoreLayers))
        {
            float hitDistance = Vector3.Distance(pivotPoint, hit.point);
            actualZ = -(hitDistance/1.5f);
        }
        else
        {
            // Five sample points from the pivot back to full distance each cast 0.4-unit rays
            // right, left, up and down. The loop does not stop, so the last point that hits sets
            // actualZ, and a hit at the pivot itself gives 0.
            for (int i = 0; i < steps + 1; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    Vector3 direction = Vector3.zero;
                    Vector3 pivotPointi = pivotPoint + (dir * i * stepDistance);
                    switch (j)
                    {
                        case 0:
                            direction = cameraTrans.right;
                            break;
                        case 1:
                            direction = -cameraTrans.right;
                            break;
                        case 2:
                            direction = cameraTrans.up;
                            break;
                        case 3:
                            direction = -cameraTrans.up;
                            break;
                    }

                    Debug.DrawRay(pivotPointi, direction, Color.red);

                    if (Physics.Raycast(pivotPointi, direction, out hit, 0.4f, ignoreLayers))
                    {
                        float hitDistance = Vector3.Distance(pivotPoint, pivotPointi);
                        actualZ = -(hitDistance / 1.5f);
                    }

                }


            }


        }
    }





}
