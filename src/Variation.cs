/*
 * A product variant: applying it puts its materials onto the model's renderers, and it also
 * carries a code, a render image, a URL and a description.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Variation : MonoBehaviour {
	
	public List<GameObject> components;
	public List<Material> materials;
	public string code;
	public Texture highRender;
	public String URL;
	public Description description;
	
	/// <summary>
	/// Pairs components and materials by index, so materials needs at least as many entries as
	/// components.
	/// </summary>
	public void apply(){
		for(int i = 0; i < components.Count; i++){
			components[i].GetComponent<Renderer>().material = materials[i];
		}
	}
	
	[Serializable]
	public class Description{
		public bool freeText;
		public string name;
		public string output;
		public string material;
		public string additionalText;
		public string[] features;
		public string[] options;
	}
}
