using UnityEngine;

public class NaveCtrl : MonoBehaviour
{
    public JuegoCtrl juego;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Every trigger contact goes to the game controller, which sorts it by tag.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        juego.Colision(collision.gameObject);
    }
}
