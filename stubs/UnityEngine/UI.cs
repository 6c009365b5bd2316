// Stand-in for the Unity engine: UI graphics, controls and mesh effects, keeping their state without drawing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	/// <summary>One vertex of a UI mesh.</summary>
	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}

	/// <summary>Text layout results; the stand-in lays nothing out and only reports the font size.</summary>
	public class TextGenerator
	{
		public int fontSizeUsedForBestFit { get; internal set; }
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public virtual Color color { get; set; } = Color.white;

		/// <summary>The stand-in builds no mesh, so there is nothing to rebuild.</summary>
		public virtual void SetVerticesDirty ()
		{
		}
	}

	public class Text : Graphic
	{
		string _text = "";

		/// <summary>Null is kept as the empty string.</summary>
		public virtual string text {
			get { return _text; }
			set { _text = value ?? ""; }
		}

		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMinSize { get; set; } = 10;
		public int resizeTextMaxSize { get; set; } = 40;

		/// <summary>
		/// With best fit the size used is fontSize kept between the min and max sizes (no layout is
		/// measured); without it, fontSize.
		/// </summary>
		public TextGenerator cachedTextGenerator {
			get {
				int size = resizeTextForBestFit ? Mathf.Clamp (fontSize, resizeTextMinSize, resizeTextMaxSize) : fontSize;
				return new TextGenerator { fontSizeUsedForBestFit = size };
			}
		}
	}

	public class Image : Graphic
	{
		public enum Type
		{
			Simple,
			Sliced,
			Tiled,
			Filled
		}

		float _fillAmount = 1f;

		public Sprite sprite { get; set; }
		public Type type { get; set; }

		/// <summary>Kept between 0 and 1.</summary>
		public float fillAmount {
			get { return _fillAmount; }
			set { _fillAmount = Mathf.Clamp01 (value); }
		}
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		readonly ButtonClickedEvent _onClick = new ButtonClickedEvent ();

		/// <summary>A click is onClick.Invoke ().</summary>
		public ButtonClickedEvent onClick { get { return _onClick; } }
	}

	public class Toggle : MonoBehaviour
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		bool _isOn;
		readonly ToggleEvent _onValueChanged = new ToggleEvent ();

		public ToggleEvent onValueChanged { get { return _onValueChanged; } }

		/// <summary>A change of value raises onValueChanged with the new value.</summary>
		public bool isOn {
			get { return _isOn; }
			set {
				if (_isOn == value) return;
				_isOn = value;
				_onValueChanged.Invoke (value);
			}
		}
	}

	public class Slider : MonoBehaviour
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		float _maxValue = 1f;
		float _value;
		readonly SliderEvent _onValueChanged = new SliderEvent ();

		public SliderEvent onValueChanged { get { return _onValueChanged; } }

		public float maxValue {
			get { return _maxValue; }
			set { _maxValue = value; Set (_value); }
		}

		/// <summary>Kept between 0 and maxValue; a change raises onValueChanged.</summary>
		public float value {
			get { return _value; }
			set { Set (value); }
		}

		void Set (float input)
		{
			float next = Mathf.Clamp (input, 0f, _maxValue);
			if (next == _value) return;
			_value = next;
			_onValueChanged.Invoke (next);
		}
	}

	public class Dropdown : MonoBehaviour
	{
		[Serializable]
		public class OptionData
		{
			public string text { get; set; }

			public OptionData ()
			{
			}

			public OptionData (string text)
			{
				this.text = text;
			}
		}

		public class DropdownEvent : UnityEvent<int>
		{
		}

		int _value;
		readonly DropdownEvent _onValueChanged = new DropdownEvent ();

		public List<OptionData> options { get; set; } = new List<OptionData> ();

		public DropdownEvent onValueChanged { get { return _onValueChanged; } }

		/// <summary>Index of the chosen option, kept within the options; a change raises onValueChanged.</summary>
		public int value {
			get { return _value; }
			set {
				int next = Mathf.Clamp (value, 0, Math.Max (0, options.Count - 1));
				if (next == _value) return;
				_value = next;
				_onValueChanged.Invoke (next);
			}
		}
	}

	/// <summary>
	/// An effect that rewrites the mesh of the graphic on its object. The stand-in never builds a
	/// mesh itself; a caller passes a VertexHelper to ModifyMesh.
	/// </summary>
	public abstract class BaseMeshEffect : MonoBehaviour
	{
		protected Graphic graphic { get { return GetComponent<Graphic> (); } }

		public virtual bool IsActive () { return isActiveAndEnabled; }

		public abstract void ModifyMesh (VertexHelper vh);
	}

	/// <summary>
	/// Vertices and the triangle indices into them. A triangle stream is a list whose every three
	/// vertices make one triangle.
	/// </summary>
	public class VertexHelper
	{
		readonly List<UIVertex> vertices = new List<UIVertex> ();
		readonly List<int> indices = new List<int> ();

		public VertexHelper ()
		{
		}

		/// <summary>Starts from a triangle stream.</summary>
		public VertexHelper (List<UIVertex> stream)
		{
			AddUIVertexTriangleStream (stream);
		}

		public void Clear ()
		{
			vertices.Clear ();
			indices.Clear ();
		}

		/// <summary>Replaces the list's content with the triangle stream: one vertex per index.</summary>
		public void GetUIVertexStream (List<UIVertex> stream)
		{
			stream.Clear ();
			foreach (int i in indices)
				stream.Add (vertices [i]);
		}

		public void AddUIVertexTriangleStream (List<UIVertex> verts)
		{
			foreach (UIVertex v in verts) {
				indices.Add (vertices.Count);
				vertices.Add (v);
			}
		}
	}
}
