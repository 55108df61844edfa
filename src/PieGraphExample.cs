/*
 * Demonstrates the PieGraph API by calling Inject four times in Start, once per accepted input
 * form: a Pies wrapper, a PieData list, values with a colour list, and bare values.
 */
using System.Collections.Generic;
using SpringGUI;
using UnityEngine;

public class PieGraphExample: MonoBehaviour
{
	public PieGraph PieGraph;

	void Start()
	{
		PieGraph.Inject(new Pies(new List<PieData>
		{
			new PieData(26f, Color.white),
		}));

		PieGraph.Inject(new List<PieData>
		{
			new PieData(22f, Color.magenta),
			new PieData(15f, Color.red)
		});
		PieGraph.Inject(new List<float>
		{
			12,
			10
		}, new List<Color>
		{
			Color.blue, Color.black
		});
		PieGraph.Inject(new List<float>
		{
			8,
			7
		});
	}
}
