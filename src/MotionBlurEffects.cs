/*
 * Full-screen post-effect that passes the rendered image through a material built from CurShader.
 * Every frame it feeds that material the public blur settings and the source size. With no shader
 * assigned, the image is copied through unchanged. The material is created lazily by the Material
 * property and destroyed when the component is disabled; Copy lets one instance take over
 * another's settings and material. ExecuteInEditMode makes the effect run in the editor as well.
 */
using UnityEngine;

/// <summary>
/// 运动模糊
/// </summary>
[ExecuteInEditMode]
public class MotionBlurEffects : MonoBehaviour
{
	public Shader CurShader;
	private Material _curMaterial;

	/// <summary> 移动迭代次数 </summary>
	[Range(5,50)]
	public float IterationNumber = 15;
	/// <summary> X，Y移动强度 </summary>
	[Range(-0.5f, 0.5f)]
	public float Intensity = 0.125f;
	/// <summary> X方向的偏移 </summary>
	[Range(-2, 2)]
	public float OffsetX = 0.5f;
	/// <summary> Y方向的偏移 </summary>
	[Range(-2, 2)]
	public float OffsetY = 0.5f;
	/// <summary> 屏幕顶部与底部无模糊区域大小 </summary>
	[Range(0.0f, 0.5f)]
	public float QuYu = 0.08f;
	/// <summary> 区域模糊强度 </summary>
	[Range(0.0f, 1.0f)]
	public float QuYuIntensity = 0.5f;
	/// <summary>
	/// Creates the material on first use. HideAndDontSave keeps it out of the hierarchy and out of
	/// saved scenes, which is why OnDisable destroys it explicitly.
	/// </summary>
	public Material Material
	{
		get
		{
			if (_curMaterial != null)
				return _curMaterial;          
			_curMaterial = new Material(CurShader);
			_curMaterial.hideFlags = HideFlags.HideAndDontSave;
			
			return _curMaterial;
		}
	}


	/// <summary>
	/// 拷贝模糊参数
	/// </summary>
    public void Copy(MotionBlurEffects motionBlur)
    {
	    if (null == motionBlur)
	    {
		    return;
	    }

	    CurShader = motionBlur.CurShader;
	    IterationNumber = motionBlur.IterationNumber;
	    Intensity = motionBlur.Intensity;
	    OffsetX = motionBlur.OffsetX;
	    OffsetY = motionBlur.OffsetY;
	    QuYu = motionBlur.QuYu;
	    QuYuIntensity = motionBlur.QuYuIntensity;

	    // Reads the source's Material property, which creates the material there if needed, so
	    // both components then refer to the same material instance.
	    _curMaterial = motionBlur.Material;
	}

	#region Monobehaviour Functions





	void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
	{
		// The shader check comes before any use of Material, so no material is built without a
		// shader here.
		if (CurShader == null)
		{
			Graphics.Blit(sourceTexture, destTexture);
		    return;
		}

	    // Parameters are pushed every frame, so changes to the fields show up at once.
	    Material.SetFloat("IterationNumber", IterationNumber);
	    Material.SetFloat("Intensity", Intensity);
	    Material.SetFloat("OffsetX", OffsetX);
	    Material.SetFloat("OffsetY", OffsetY);
	    Material.SetFloat("QuYu", QuYu);
	    Material.SetFloat("QuYuIntensity", QuYuIntensity);
	    // Source width and height go in x and y; z and w are zero.
	    Material.SetVector("_ScreenResolution", new Vector4(sourceTexture.width, sourceTexture.height, 0.0f, 0.0f));

	    Graphics.Blit(sourceTexture, destTexture, Material);
	}

	// Called when the effect is disabled
	void OnDisable()
	{
		if (_curMaterial)
			DestroyImmediate(_curMaterial);
	}
	#endregion
}
