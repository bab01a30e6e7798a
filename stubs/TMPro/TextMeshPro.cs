// Stand-in for TextMeshPro's TextMeshPro component: a label that keeps its text; nothing drawn.
using System;
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : Behaviour
	{
		string value = "";

		public string text { get { return value; } set { this.value = value ?? ""; } }

		public void SetText(string sourceText) { text = sourceText; }

		internal override void CopyFrom(Component source, Func<UnityEngine.Object, UnityEngine.Object> remap)
		{
			base.CopyFrom(source, remap);
			value = ((TextMeshPro)source).value;
		}
	}
}
