/*
 * Describes one browsable product and matches it against a search keyword.
 */
using UnityEngine;
using System;

public class Info : MonoBehaviour {
	
	public string name;
	public string category;
	public string subcategory;
	public string shownName;
	public string prefabName;
	public Texture lowRender;
	public Vector3 position;
	public Vector3 orientation;
	
	/// <summary>
	/// Case-insensitive substring test on category, subcategory and shownName only; an empty
	/// keyword matches every product.
	/// </summary>
	public bool match(string keyword){
		
		return category.ToLower().Contains(keyword.ToLower()) || subcategory.ToLower().Contains(keyword.ToLower()) || shownName.ToLower().Contains(keyword.ToLower());
	}

}
