/*
 * Maps each SORTING_LAYER value to its sorting layer name; any other value falls back to Default.
 */
using UnityEngine;

public class SortingLayer : MonoBehaviour
{
	public static string NameOf(SORTING_LAYER layer)
	{
		switch (layer)
		{
			case (SORTING_LAYER.DEFAULT):
				return "Default";
			
			case (SORTING_LAYER.UI):
				return "UI";

			case (SORTING_LAYER.POPUP):
				return "Popup";
		
			case (SORTING_LAYER.NOTIFICATION):
				return "Notification";
		}
		return "Default";
	}
}
