/*
 * Moves a butterfly in short random straight hops that stay loosely around a centre three units
 * above its start, and flips its sprite toward each hop's direction. Inicia places it on the left
 * or right and shows it; Pausa freezes it and Finaliza hides it.
 */
using UnityEngine;

public class Mariposa : MonoBehaviour {
	private const float velocidad=1;
	private const float radio=3f;
	private const float minRecta=.3f;
	private const float maxRecta=.6f;

	public bool izquierda;

	private Vector3 centro;

	private Vector3 direccionDestino;
	private float distanciaDestino;
	private bool pausa;

	void Start () {
	}

	public void Inicia (bool izquierda) {
		this.izquierda=izquierda;
		centro=transform.position=new Vector3(izquierda ? -2.5f : 3,-1,0);
		centro.y+=3;
		pausa=false;
		gameObject.SetActive(true);
	}

	public void Finaliza () {
		gameObject.SetActive(false);
	}

	public void Pausa (bool pausa) {
		this.pausa=pausa;
	}

	void Update () {
		if(pausa) return;
		// A new hop aims at centro with a random spread that narrows as the butterfly strays: at
		// distance 0 any direction within ±π, at radio (3) or more straight at the centre.
		if(distanciaDestino==0) {
			float angDesde=Mathf.Atan2(centro.y-transform.position.y,centro.x-transform.position.x);
			float distRadio=Vector2.Distance(centro,transform.position);
			float angCampo=Mathf.Clamp01((radio-distRadio)/radio);
			float angDestino=angDesde+angCampo*(2*Mathf.PI*(UnityEngine.Random.value-.5f));

			// Hops are 0.3 to 0.6 units long.
			distanciaDestino=minRecta+minRecta*UnityEngine.Random.value;
			direccionDestino.x=Mathf.Cos(angDestino);
			direccionDestino.y=Mathf.Sin(angDestino);
			direccionDestino.z=0;

			transform.localScale=new Vector3(direccionDestino.x<0 ? 1 : -1,1,1);
		}
		// The last step is cut to what remains of the hop, so distanciaDestino reaches exactly 0
		// and the next frame starts a new hop.
		float avance=Mathf.Min(distanciaDestino,velocidad*Time.deltaTime);
		transform.position+=avance*direccionDestino;
		distanciaDestino-=avance;
	}
}
