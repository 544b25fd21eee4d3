/*
 * Base for skinned objects: registers in SkinManager.SkinBehaviours, applies the skin at Awake,
 * and unregisters on destroy.
 */
using UnityEngine;

public class SkinBehaviour : MonoBehaviour {
	public virtual void Awake() {
		SkinManager.SkinBehaviours.Add(this);
		OnSkin();
	}

	public virtual void OnSkin() {}

	public virtual void OnDestroy() {
		SkinManager.SkinBehaviours.Remove(this);
	}
}
