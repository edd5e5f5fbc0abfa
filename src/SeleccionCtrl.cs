/*
 * Collects the three game settings (speed, distraction level and scenario) from button presses
 * into Globales. It loads the game scene only after each group has been chosen at least once. It
 * also restores the music on/off state and its playback position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class SeleccionCtrl : MonoBehaviour
{
    public string scenename = "Juego10";

    private bool vOk;
    private bool dOk;
    private bool eOk;

    // Start is called before the first frame update
    void Start()
    {
        if (!Globales.Sonido)
        {
            GameObject.Find("musica").GetComponent<AudioSource>().Stop();
        }
        else
        {
            GameObject.Find("musica").GetComponent<AudioSource>().time = Globales.PosMusicaTitulo;
        }

        vOk = dOk = eOk = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PulsaVelocidad(int i)
    {
        Globales.Velocidad = i;
        vOk = true;
        // The group's marker is moved onto the button that was just pressed to show the current
        // choice.
        GameObject.Find("btn-v").transform.position = EventSystem.current.currentSelectedGameObject.transform.position;
        CompruebaFin();
    }

    public void PulsaDistractor(int i)
    {
        // i = 1 gives 3 orders and 2 s braking, i = 3 gives 4 orders and 1 s, and any other value
        // gives 2 orders and 3 s.
        Globales.NumOrdenes = i == 1 ? 3 : (i == 3 ? 4 : 2);
        Globales.TiempoFrenada = i == 1 ? 2 : (i == 3 ? 1 : 3);
        dOk = true;
        GameObject.Find("btn-d").transform.position = EventSystem.current.currentSelectedGameObject.transform.position;
        CompruebaFin();
    }

    public void PulsaEscenario(int i)
    {
        Globales.Escenario = i;
        eOk = true;
        GameObject.Find("btn-e").transform.position = EventSystem.current.currentSelectedGameObject.transform.position;
        CompruebaFin();
    }

    private void CompruebaFin()
    {
        if(vOk && dOk && eOk)
        {
            SceneManager.LoadScene(scenename);
        }
    }
}
