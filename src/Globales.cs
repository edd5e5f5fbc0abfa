/*
 * Static settings shared between scenes; sound starts enabled, and InicioCtrl stores the title
 * music's playback time here.
 */
using UnityEngine;

public static class Globales
{	
	// Parámetros por defecto
	static Globales() {
		Sonido = true;
	}
	
	// Públicos
	public static bool Sonido { get; set; }
	public static float PosMusicaTitulo { get; set; }
	public static int Velocidad { get; set; }
	public static int NumOrdenes { get; set; }
	public static int TiempoFrenada { get; set; }
	public static int Escenario { get; set; }
}
