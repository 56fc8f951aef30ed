using UnityEngine;

namespace VelsaVio
{
	/// <summary>
	/// Makes a fixed pin of the given type as a child of a part, at a local position.
	/// </summary>
	public class DevicePin
	{
		public Entity_FixedPin Pin { get; private set; }

		public DevicePin(ComponentBase owner, LogicDeviceType type, Vector2 localPosition)
		{
			var obj = new GameObject("Pin_" + type);
			obj.transform.SetParent(owner.transform, false);
			obj.transform.localPosition = localPosition;

			Pin = obj.AddComponent<Entity_FixedPin>();
			Pin.Type = type;
		}
	}
}
