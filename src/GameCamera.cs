/*
 * Keeps a camera positioned relative to m_LookTarget at angles yAngel/xAngel and a given distance,
 * either easing toward that pose each LateUpdate or snapping to it. The last instance to run Awake
 * is exposed as a static Instance. Other code uses that Instance to reach the Camera, as
 * CameraMove does to zoom, and to set field of view, parent position and rotation, and bloom and
 * radial-blur image effects.
 */
using UnityEngine;
/// <summary>
/// 游戏摄像机
/// </summary>

public class GameCamera : MonoBehaviour
{

    public float yMinLimit = -50f;
    public float yMaxLimit = 50f;

    public Transform m_LookTarget;
	public float distance = 14;
	public float minDistance = 6;
	public float maxDistance = 30;
	
	public bool needDamping = true;
	public float damping = 5;
	public float xAngel;
	public float yAngel = 40;
	public float targetDistance = 1;
	public float UpDistance = 0;
	public bool m_bActive = true;
	public bool bLockTarget = false;
	private bool m_bLock = true;
	public static GameCamera Instance;

	
	private Vector2 start;
	

	
	public GameObject FrontCameraObj;
	public void Awake()
	{
		Instance = this;
		// DontDestroyOnLoad is applied to the parent, so the whole rig survives scene loads.
		DontDestroyOnLoad(transform.parent);
		HideFrontCamera();
	
		
	}
	public void HideFrontCamera()
	{
	}
	public void ShowFrontCamera()
	{

	}
    
	public void SetFieldOfView(int temp){

        Camera cameraTemp = this.gameObject.GetComponent<Camera>();
        if (cameraTemp != null)
        {
			cameraTemp.fieldOfView = temp;
        }
	}

    private Camera camera;
    /// <summary>
    /// Looks up the Camera component on first use and caches it.
    /// </summary>
    public Camera GetCamera()
    {
        if (camera == null)
        {
            camera = this.gameObject.GetComponent<Camera>();
        }
        return camera;
    }

    public void LateUpdate()
    {
        // Following happens only while active, while LockCam is true and while a target is set.
        if (m_bActive == false)
            return;
        if (LockCam && null != m_LookTarget)
        {
            Quaternion rotation;
            
            rotation = Quaternion.Euler(yAngel, xAngel, 0);

			    Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
			    // The anchor is a point targetDistance ahead in the target's local space. The
			    // camera sits distance units back along the rotated -Z axis. With yAngel 40 and
			    // distance 14, that places it above and behind the anchor, pitched down 40
			    // degrees.
			    Vector3 position = rotation * negDistance + m_LookTarget.TransformPoint(Vector3.forward * targetDistance);
			
			    if (UpDistance != 0)
				    position += Vector3.up * UpDistance;
			
			    if (needDamping)
			    {
				    // Lerp clamps t to 1. At damping 5 and deltaTime 0.02 the camera closes 10% of
				    // the gap each frame.
				    transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * damping);
				    transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime * damping);
			    }
			    else
			    {
				    transform.rotation = rotation;
				    transform.position = position;
			    }
        }



	}

	/// <summary>
	/// 设置跟随对象
	/// </summary>
	/// <param name="trans">跟随对象</param>
	public void SetTarget(Transform trans,bool bRightNow = false)
	{
		// While bLockTarget is set, target changes are ignored.
		if (bLockTarget)
			return;
	
		m_LookTarget = trans;
		// Without bRightNow, only the target is stored and LateUpdate eases the camera to it.
		if ((null != m_LookTarget)  && bRightNow)
        {
			Quaternion rotation;
			
			rotation = Quaternion.Euler(yAngel, xAngel, 0);

			Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
			Vector3 position = rotation * negDistance + m_LookTarget.TransformPoint(Vector3.forward * targetDistance);
			if (UpDistance != 0)
				position += Vector3.up * UpDistance;
			
			if (!bRightNow)
			{
				transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * damping);
				transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime * damping);
			}
			else
			{
				transform.rotation = rotation;
				transform.position = position;
			}

        }
	}


	private void CheckClick()
	{
		// Each wheel notch moves the camera one unit, kept within minDistance and maxDistance.
		if (Input.GetAxis("Mouse ScrollWheel") < 0)
		{
			distance = distance + 1;
			if (distance > maxDistance)
				distance = maxDistance;
		}
		if (Input.GetAxis("Mouse ScrollWheel") > 0)
		{
			distance = distance - 1;
			if (distance < minDistance)
				distance = minDistance;
		}

	}
	public bool LockCam
	{
		get
		{
			return m_bLock;
		}
		set
		{
			m_bLock = value;		
		}
	}

	public void SetCameraPos(Vector3 vPos)
	{	
		// This moves the parent. While following, LateUpdate sets this transform's world position
		// directly, so the parent does not decide where the camera ends up.
		transform.parent.position = vPos;
    }
	public void SetCameraRot(Quaternion rot)
	{
		transform.parent.rotation = rot;
    }

	public void SetBloomState(bool state){
        if (gameObject == null)
        {
            Debug.LogError("SetBloomState  gameObject==null");
            return;
        }
		// When the global bloom flag is off, bloom is always disabled.
		if (GlobalVariable.BBloom == false)
		{
			state = false;
		}
		ImageEffect_MoblieBloom bloom = gameObject.GetComponent<ImageEffect_MoblieBloom>();
        if(bloom != null)
        {
			bloom.enabled = state;
        }
	}
	/// <summary>
	/// This enables bloom without checking GlobalVariable.BBloom. v1 is the threshold, v2 the
	/// intensity and v3 the blur size.
	/// </summary>
	public void SetBloomValue(Color color,float v1,float v2,float v3){
        if (gameObject == null)
        {
            Debug.LogError("SetBloomState  gameObject==null");
            return;
        }
        ImageEffect_MoblieBloom bloom = gameObject.GetComponent<ImageEffect_MoblieBloom>();
		if (bloom != null)
        {
			bloom.enabled = true;
			bloom.colorMix = color;
			bloom.threshold = v1;
			bloom.intensity = v2;
			bloom.BlurSize = v3;
        }
	}
	public void ShowRadialBlur(float time, float strength = 2.8f)
	{
		ImageEffect_RadialBlur radialBlur = this.gameObject.GetComponent<ImageEffect_RadialBlur>();
		if (radialBlur != null) {
			radialBlur.SampleStrength =strength;
			radialBlur.enabled = true;
			// After time elapses, the callback disposes its own timer and turns the blur off.
			Singleton<TimerManager>.Instance.Schedule(time, timer =>
			{
				Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
				radialBlur.enabled = false;
			}, true);
		}
	}

    public void SetDistance(float dis)
    {
        // No clamp to minDistance or maxDistance is applied here.
        distance = dis;
    }

}
