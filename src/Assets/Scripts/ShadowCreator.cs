/*
 * Keeps a half-transparent black copy of a sprite as a child shadow, tilted by the sun's rotation.
 * The shadow is created lazily, so every setter also works if it is called before Awake.
 */
using UnityEngine;

public class ShadowCreator : MonoBehaviour {

	private SpriteRenderer shadow;

	void Awake(){
		getShadow();
	}

	private SpriteRenderer getShadow(){
		if(shadow == null){
			GameObject shadowObject = new GameObject("Shadow");
			shadowObject.transform.parent = transform;
			shadowObject.transform.localPosition = Vector3.zero;
			shadowObject.transform.eulerAngles = new Vector3(SunController.xRotation, SunController.yRotation, 0);
			shadow = shadowObject.AddComponent<SpriteRenderer>();
			shadow.color = new Color(0, 0, 0, 0.5f);
			SpriteRenderer owner = GetComponent<SpriteRenderer>();
			if(owner != null){
				shadow.sprite = owner.sprite;
				shadow.sortingLayerName = owner.sortingLayerName;
				// Takes the owner's sorting layer and draws one order below it, the same offset
				// that setSortingOrder keeps.
				shadow.sortingOrder = owner.sortingOrder - 1;
			}
		}
		return shadow;
	}

	public void setShadowSprite(Sprite sprite){
		getShadow().sprite = sprite;
	}

	public void setShadowPosition(Vector3 position){
		getShadow().transform.position = position;
	}

	public void setActive(bool active){
		getShadow().gameObject.SetActive(active);
	}

	public void setSortingOrder(int order){
		getShadow().sortingOrder = order - 1;
	}

	public void setShadowRotation(Vector3 rotation, Vector3 flip){
		getShadow().transform.eulerAngles = rotation + flip;
	}
}
