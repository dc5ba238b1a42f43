/*
 * Passes two calls straight through to the Bullet component on the parent object.
 */
using UnityEngine;

public class EnegyStartMove : MonoBehaviour {
	public void BulletStartMove(){
		this.transform.parent.gameObject.GetComponent<Bullet>().BulletStartMove();
	}

	public void BulletCanExplod(){
		this.transform.parent.gameObject.GetComponent<Bullet>().BulletCanExplod();
	}
}
