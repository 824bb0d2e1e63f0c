/*
 * Serializable holder for a two-button alert's title, message and button labels, with placeholder
 * defaults.
 */
using UnityEngine;
using System;

[Serializable]
public class AlertText {
    
	public string title = "Alert Title";
	public string message = "Alert Message";
	public string positiveButton = "Positive Button Label";
	public string negativeButton = "Negative Button Label";
	
}
