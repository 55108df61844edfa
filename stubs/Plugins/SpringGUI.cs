/*
 * Stand-in for the SpringGUI add-on: the pie graph and line chart keep what is injected (drawing is
 * a renderer's work and is not rebuilt); the colour picker raises onPicker with each picked colour.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SpringGUI
{
    public class PieData
    {
        public float Value;
        public Color Color;

        public PieData(float value, Color color)
        {
            Value = value;
            Color = color;
        }
    }

    public class Pies
    {
        public readonly IList<PieData> Data;

        public Pies(IList<PieData> data)
        {
            Data = data;
        }
    }

    public class PieGraph : MaskableGraphic
    {
        /// <summary>Every injected data set, in order.</summary>
        public readonly List<List<PieData>> Injected = new List<List<PieData>>();

        public void Inject(Pies pies)
        {
            Inject(pies.Data);
        }

        public void Inject(IList<PieData> data)
        {
            Injected.Add(new List<PieData>(data));
        }

        public void Inject(IList<float> values, IList<Color> colors)
        {
            List<PieData> data = new List<PieData>();
            for (int i = 0; i < values.Count; i++)
            {
                data.Add(new PieData(values[i], colors[i]));
            }
            Injected.Add(data);
        }

        public void Inject(IList<float> values)
        {
            List<PieData> data = new List<PieData>();
            foreach (float value in values)
            {
                data.Add(new PieData(value, Color.white));
            }
            Injected.Add(data);
        }
    }

    public class LineChart : MaskableGraphic
    {
        /// <summary>The scale of the y unit labels.</summary>
        public int xunit = 1;
        /// <summary>The lines, each a list of points read from the xValue and yValue of what was injected.</summary>
        public readonly List<List<Vector2>> Lines = new List<List<Vector2>>();
        public bool UnitShown;

        public void Inject<T>(IList<T> vertexs)
        {
            Lines.Add(Points(vertexs));
        }

        public void Replace<T>(int id, IList<T> vertexs)
        {
            Lines[id] = Points(vertexs);
        }

        public void ShowUnit()
        {
            UnitShown = true;
        }

        private static List<Vector2> Points<T>(IList<T> vertexs)
        {
            PropertyInfo x = typeof(T).GetProperty("xValue"), y = typeof(T).GetProperty("yValue");
            List<Vector2> points = new List<Vector2>();
            foreach (T v in vertexs)
            {
                points.Add(new Vector2((float)x.GetValue(v), (float)y.GetValue(v)));
            }
            return points;
        }
    }

    public class ColorPicker : UIBehaviour
    {
        private Color color = Color.white;

        public ColorPickerEvent onPicker { get; } = new ColorPickerEvent();

        /// <summary>The picked colour; picking one raises onPicker.</summary>
        public Color Color
        {
            get { return color; }
            set
            {
                color = value;
                onPicker.Invoke(value);
            }
        }

        public class ColorPickerEvent : UnityEvent<Color>
        {
        }
    }
}
