/*
 * Stand-in for the SpringGUI add-on: the pie graph and line chart take what is injected and keep
 * nothing (drawing is a renderer's work and is not rebuilt); the colour picker offers onPicker for
 * listeners, and as nothing here picks a colour it never raises it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SpringGUI
{
    public class PieData
    {
        public PieData(float value, Color color)
        {
        }
    }

    public class Pies
    {
        public Pies(IList<PieData> data)
        {
        }
    }

    public class PieGraph : MaskableGraphic
    {
        public void Inject(Pies pies)
        {
        }

        public void Inject(IList<PieData> data)
        {
        }

        public void Inject(IList<float> values, IList<Color> colors)
        {
        }

        public void Inject(IList<float> values)
        {
        }
    }

    public class LineChart : MaskableGraphic
    {
        /// <summary>The scale of the y unit labels.</summary>
        public int xunit = 1;

        public void Inject<T>(IList<T> vertexs)
        {
        }

        public void Replace<T>(int id, IList<T> vertexs)
        {
        }

        public void ShowUnit()
        {
        }
    }

    public class ColorPicker : UIBehaviour
    {
        public ColorPickerEvent onPicker { get; } = new ColorPickerEvent();

        public class ColorPickerEvent : UnityEvent<Color>
        {
        }
    }
}
