// Stand-in for UnityEngine.UI's Text: a label that keeps text, colour and size; width is estimated, nothing drawn.
using System;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		string value = "";

		public string text { get { return value; } set { this.value = value ?? ""; } }
		public Color color { get; set; } = Color.white;
		public int fontSize { get; set; } = 14;
		public float preferredWidth => value.Length * fontSize * 0.55f;

		internal override void CopyFrom(Component source, Func<Object, Object> remap)
		{
			base.CopyFrom(source, remap);
			var s = (Text)source;
			value = s.value;
			color = s.color;
			fontSize = s.fontSize;
		}
	}
}
