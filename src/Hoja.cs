/*
 * Drops a leaf from height 2.8 while it sways sideways around a column on the left or right, and
 * hides it once it reaches -1.3. Inicia places and shows it, Pausa freezes it and Finaliza hides
 * it.
 */
using UnityEngine;

public class Hoja : MonoBehaviour {
	private const float radio=1f;
	private const float yOrg=2.8f;
	private const float yDst=-1.3f;

	private float xCentro;
	private float angulo;
	private bool pausa;

	void Start ()
	{
	}

	public void Inicia (bool izquierda) {
		pausa=false;
		xCentro=izquierda ? -2.5f : 3;
		transform.position= new Vector3(xCentro,yOrg,0);
		angulo=0;
		gameObject.SetActive(true);
	}

	public void Finaliza () {
		gameObject.SetActive(false);
	}

	public void Pausa(bool pausa) {
		this.pausa=pausa;
	}

	void Update ()
	{
		if(pausa)
			return;
		angulo+=3*Time.deltaTime;
		// Falls one unit per second, so the 4.1-unit drop takes about 4.1 s, while the sway
		// follows the sine of an angle growing 3 radians per second.
		float y=transform.position.y-Time.deltaTime;
		transform.position=new Vector3(xCentro+Mathf.Sin(angulo),y,0);
		if(y<=yDst) gameObject.SetActive(false);
	}
}
