/*
 * Copies each colour the picker reports through onPicker onto the Image, with the listener wired
 * in Awake.
 */
using SpringGUI;
using UnityEngine;
using UnityEngine.UI;

public class ColorPickerExample: MonoBehaviour
{
	public ColorPicker ColorPicker;
	public Image Image;

	void Awake()
	{
		this.ColorPicker.onPicker.AddListener((color) =>
		{
			this.Image.color = color;
		});
	}
}
