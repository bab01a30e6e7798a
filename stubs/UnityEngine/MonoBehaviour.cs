// Stand-in for UnityEngine's MonoBehaviour: script components whose messages the Player calls by name.
using System;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// copied like the engine's serializer: public and [SerializeField] fields
		internal override void CopyFrom(Component source, Func<Object, Object> remap)
		{
			base.CopyFrom(source, remap);
			FieldCopier.CopyFields(source, this, typeof(MonoBehaviour), remap);
		}
	}
}
