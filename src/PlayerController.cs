/*
 * Moves the player's Rigidbody2D with one of four input mappings, one per move flag. Update turns
 * raw axis input into moveVelocity and a horizontal sprite flip, and FixedUpdate applies it.
 * Touching a trigger tagged control2, control3 or control4 switches the mapping and resets escala
 * to 1.5, after which Update shrinks Controles_UI back to normal size over half a second.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{

    public float life = 4f;
    public float speed;
    private Rigidbody2D rb;
    private Vector2 moveVelocity;
    private Animator myAnim;

    private float escala = 1f;
    private const float ESCALA_EFECTO = 1.5f;

    public LevelManager theLevelManager;

    public bool moveOne;
    public bool moveTwo;
    public bool moveThree;
    public bool moveFour;


    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        myAnim = GetComponent<Animator>();

        moveOne = true;

        // Initialize from LevelManager object
        theLevelManager = FindObjectOfType<LevelManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // Start sets only moveOne, and the trigger handler keeps a single flag set; if several
        // were set, the last control run here would decide moveVelocity and the flip.
        if (moveOne) { ControlOne(); }
        if (moveTwo) { ControlTwo(); }
        if (moveThree) { ControlThree(); }
        if (moveFour) { ControlFour(); }

        // Acomodar UI de controles
        if (escala > 1f)
        {
            escala = Mathf.Max(1f, escala - Time.deltaTime);

            // Eases the shrink: escala 1.25 gives x = 0.5, squared to 0.25, so the UI scale is 1 +
            // 0.5 × 0.25 = 1.125.
            float x = (escala - 1f) / (ESCALA_EFECTO - 1f);
            x *= x;
            x = 1f + (ESCALA_EFECTO - 1f) * x;

            // Looked up by name every frame while the effect runs, so an object named Controles_UI
            // must exist in the scene.
            GameObject go = GameObject.Find("Controles_UI");
            go.transform.localScale = new Vector3(x, x, x);
        }
    }

    void FixedUpdate()
    {
        rb.MovePosition(rb.position + moveVelocity * Time.fixedDeltaTime);
    }

    void ControlOne()
    {
        Vector2 normal = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        // Normalizing keeps diagonal movement as fast as straight movement; with no input the
        // vector is zero and the player stops.
        moveVelocity = normal.normalized * speed;

        if (Input.GetAxisRaw("Horizontal") < 0f)
        {
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        else
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }

    }

    void ControlTwo()
    {
        Vector2 invertido = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        // Both axes are reversed, so the sprite flips when horizontal input is positive, which now
        // moves the player left.
        moveVelocity = -invertido.normalized * speed;
        transform.localScale = new Vector3(1f, 1f, 1f);

        if (Input.GetAxisRaw("Horizontal") > 0f)
        {
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        else
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }


    }
    void ControlThree()
    {
        // Axes are swapped and negated: vertical input drives x and horizontal input drives y, so
        // positive vertical input moves left and flips the sprite.
        Vector2 cruzado = new Vector2(Input.GetAxisRaw("Vertical"), Input.GetAxisRaw("Horizontal"));
        moveVelocity = -cruzado.normalized * speed;

        if (Input.GetAxisRaw("Vertical") > 0f)
        {
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }

        else
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    void ControlFour()
    {
        Vector2 cruzado2 = new Vector2(Input.GetAxisRaw("Vertical"), Input.GetAxisRaw("Horizontal"));
        // Swapped like ControlThree but not negated, so negative vertical input moves left.
        moveVelocity = cruzado2.normalized * speed;

        if (Input.GetAxisRaw("Vertical") < 0f)
        {
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }

        else
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        // Old flags are kept so the UI effect starts only when the mapping really changes;
        // re-entering the current mapping's trigger or touching any other tag changes nothing.
        var moveOneOld = moveOne;
        var moveTwoOld = moveTwo;
        var moveThreeOld = moveThree;
        var moveFourOld = moveFour;

        if (other.tag == "control2")
        {
            moveOne = false;
            moveThree = false;
            moveFour = false;
            moveTwo = true;
        }

        if (other.tag == "control3")
        {
            moveOne = false;
            moveTwo = false;
            moveFour = false;
            moveThree = true;
        }

        if (other.tag == "control4")
        {
            moveOne = false;
            moveTwo = false;
            moveThree = false;
            moveFour = true;
        }

        if (moveOne != moveOneOld || moveTwo != moveTwoOld || moveThree != moveThreeOld || moveFour != moveFourOld)
        {
            escala = ESCALA_EFECTO;
        }
    }
}
