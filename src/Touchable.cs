using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Touchable : Text
{
	protected override void Awake ()
	{
		base.Awake ();
		#if UNITY_IPHONE || UNITY_ANDROID
		base.alignByGeometry = true;
		#endif
	}
}
