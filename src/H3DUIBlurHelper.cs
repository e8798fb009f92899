/*
 * On each enable, captures a blurred low-resolution screenshot through H3DUIBlur and shows it on
 * this object's UITexture, first releasing any render texture already shown. The texture is
 * released again on disable and on destroy. It needs a UITexture and a UIRoot in the scene, and if
 * either is missing it logs an error and stops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Rendering;

public class H3DUIBlurHelper : MonoBehaviour {

	[Header("截图宽度")]
	public int width = 128;
	[Header("截图高度")]
	public int height = 128;
	[Header("模糊次数")]
	public int blurTimes = 3;
	[Header("使用所有摄像机拍照")]
	public bool UseAllCamerasCapture = true;
	[Header("指定对哪些相机拍照")]
	public Camera OwnerCamera;


	private UITexture mTexure;
	bool isFirst = true;

	void Awake()
	{
		mTexure = GetComponent<UITexture>();
		if(mTexure == null)
		{
			Debug.LogError("Can't find UITexture.");
		}
	}

	void OnEnable(){

		if(mTexure == null)
		{
			Debug.LogError("Can't find UITexture.");
			return;
		}

		if(FindObjectOfType<UIRoot>() == null)
		{
			Debug.LogError("Can't find UIRoot.");
			return;
		}

		UIRoot.GetPixelSizeAdjustment(this.gameObject);

		List<Camera> cameras = new List<Camera>();

		for(int i = 0; i < Camera.allCameras.Length; ++i)
		{
			// With an OwnerCamera set, only cameras of lower depth than it are collected. This
			// list is used only when UseAllCamerasCapture is false.
			if(OwnerCamera == null || OwnerCamera.depth > Camera.allCameras[i].depth)
				cameras.Add(Camera.allCameras[i]);
		}

		if(mTexure.mainTexture != null && mTexure.mainTexture is RenderTexture)
		{
			H3DUIBlur.ReleaseRenderTexture(mTexure.mainTexture as RenderTexture);
		}
			

		mTexure.mainTexture = H3DUIBlur.CaptureScreenshot(UseAllCamerasCapture ? Camera.allCameras : cameras.ToArray(), width, height, blurTimes);
		mTexure.enabled = true;
	}

	void OnDisable()
	{
		if(mTexure.mainTexture != null && mTexure.mainTexture is RenderTexture)
		{
			H3DUIBlur.ReleaseRenderTexture(mTexure.mainTexture as RenderTexture);
		}
	}

	void OnDestroy()
	{
		if(mTexure.mainTexture != null && mTexure.mainTexture is RenderTexture)
		{
			H3DUIBlur.ReleaseRenderTexture(mTexure.mainTexture as RenderTexture);
		}
	}

	IEnumerator OnApplicationPause(bool isPause)
	{
		yield return 1;
	}
}
