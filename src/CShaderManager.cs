/*
 * Controls the "_Metallic" float on shared materials: one material taken from PanMeshRenderer and
 * a set of model materials registered by key. A shared material is used by every renderer that
 * references it, so OnDestroy and ClearModelSharedMaterial set any non-zero value back to 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class CShaderManager : MonoBehaviour 
{
	public MeshRenderer PanMeshRenderer;

	public int ShaderMetallic { get; set; }

	public Material PanSharedMaterial { get; set; }

	Dictionary<string, Material> ModelSharedMaterial = new Dictionary<string, Material>();

	/// <summary>
	/// PanMeshRenderer must be assigned before Awake runs. The property id is fetched once here so
	/// later calls skip the string lookup.
	/// </summary>
	void Awake()
	{
		ShaderMetallic = Shader.PropertyToID("_Metallic");

		PanSharedMaterial = PanMeshRenderer.sharedMaterial;
	}

	void OnDestroy()
	{
		if(null != PanSharedMaterial && 0 != PanSharedMaterial.GetFloat(ShaderMetallic)) 
			PanSharedMaterial.SetFloat(ShaderMetallic, 0.0f);

		foreach(var iter in ModelSharedMaterial)
		{
			if(0 != iter.Value.GetFloat(ShaderMetallic))
				iter.Value.SetFloat(ShaderMetallic, 0.0f);
		}
	}

	/// <summary>
	/// Switches the pan material's metallic value between 0.5 when enabled and 0.
	/// </summary>
	public void SelectMode(bool enable)
	{
		if(enable)
			PanSharedMaterial.SetFloat(ShaderMetallic, 0.5f);
		else
			PanSharedMaterial.SetFloat(ShaderMetallic, 0.0f);
	}

	//모델의 쉐이더는 싱글톤 아니면 미리 초기화해서 반짝이를 제거 해 줘야한다
	public void AddModelSharedMaterial(string key, Material mat)
	{
		// The first material registered under a key is kept, and later calls with the same key are
		// ignored.
		if (true == ModelSharedMaterial.ContainsKey (key)) {
			return;
		}
		ModelSharedMaterial.Add (key, mat);
	}

	public bool ContainsModel(string key)
	{
		return ModelSharedMaterial.ContainsKey(key);
	}

	public Material GetModelMaterial(string key)
	{
		if(ModelSharedMaterial.ContainsKey(key))
			return ModelSharedMaterial[key];
		return null;
	}

	/// <summary>
	/// Resets each material's metallic value before forgetting the materials, so none stays at a
	/// non-zero value after clearing.
	/// </summary>
	public void ClearModelSharedMaterial()
	{
		foreach(var iter in ModelSharedMaterial)
		{
			if(0 != iter.Value.GetFloat(ShaderMetallic))
				iter.Value.SetFloat(ShaderMetallic, 0.0f);
		}

		ModelSharedMaterial.Clear();
	}

}
