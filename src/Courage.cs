/*
 * A pickup that adds one "currency_cc" to the Soomla inventory when a PlayerBody-tagged collider
 * enters its trigger. It then hides its renderer and collider. ResetCC puts it 0.5 units above
 * ccTransform with identity rotation and unit scale and shows it again.
 */
using UnityEngine;
using Soomla.Store;
public class Courage : HJCC {
	Renderer render;
	BoxCollider col;

	protected override void UserAwake()
	{
		base.UserAwake();
		render = GetComponent<Renderer>();
		col = GetComponent<BoxCollider>();
	}

  	public override void ResetCC()
  	{
  		base.ResetCC();
		self.rotation = Quaternion.identity;
  		self.position = ccTransform.position + new Vector3(0, 0.5f, 0);
  		self.localScale = new Vector3(1, 1, 1);
  		ActiveCC(true);
	}

	void OnTriggerEnter(Collider col) {
		if(col.CompareTag("PlayerBody")) {
			StoreInventory.GiveItem("currency_cc", 1);
			// Turning the collider off stops the same pickup from paying out again before the next
			// ResetCC.
			ActiveCC(false);
		}
	}

	void ActiveCC(bool isActive) {
		render.enabled = isActive;
		col.enabled = isActive;
	}
}
