/*
 * Renders the target camera into a screen-sized render texture and, one second after start, writes
 * that image as a PNG file one folder above the data path.
 */
using UnityEngine;
using System;
using System.IO;

public class IconControl : MonoBehaviour {
	public RenderTexture RenderTextureRef;
	public Camera _targetCamera;
	public Material _material;
	[SerializeField]
	protected string _fileStr = "icon_base.png";

	// Use this for initialization
	void Start () {
		if (_material != null) {
			_material.mainTextureScale = new Vector2 (0.25f, 0.25f);
		}
		int width = Screen.width;
		int height = Screen.height;
		RenderTextureRef = new RenderTexture (width, height, 24);
		_targetCamera.targetTexture = RenderTextureRef;
		Invoke ("SavePng", 1.0f);
	}

	// Update is called once per frame
	void Update () {
	}

	void SavePng(){
		Texture2D texture2d = new Texture2D(RenderTextureRef.width,RenderTextureRef.height,TextureFormat.ARGB32,false);
		// ReadPixels copies from the active render texture, so that texture must be set active
		// before the read.
		RenderTexture.active = RenderTextureRef;
		texture2d.ReadPixels(new Rect(0,0,RenderTextureRef.width,RenderTextureRef.height),0,0);
		texture2d.Apply();
		byte[] bytes = texture2d.EncodeToPNG();
		UnityEngine.Object.Destroy(texture2d);
		File.WriteAllBytes(Application.dataPath + "/../" + _fileStr, bytes);
		Debug.Log("pngを書き出しました。");
	}
} 
