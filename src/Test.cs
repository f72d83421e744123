/*
 * Moves its Rigidbody2D with the W, A, S and D keys at a fixed speed.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    [SerializeField] private float _speed;
    private Rigidbody2D _myRigidbody2D;
    private void Start()
    {
        _myRigidbody2D = GetComponent<Rigidbody2D>();
    }
    // Update is called once per frame
    void Update()
    {
        float x = 0;
        float y = 0;

        // W wins over S and D wins over A when both are held, giving each axis -1, 0 or 1.
        if (Input.GetKey(KeyCode.W))
        {
            y = 1;
        }
        else if (Input.GetKey(KeyCode.S))
        {
            y = -1;
        }

        if (Input.GetKey(KeyCode.D))
        {
            x = 1;
        }
        else if (Input.GetKey(KeyCode.A))
        {
            x = -1;
        }

        // Velocity is overwritten every frame; diagonals are not normalised, so W+D moves at about
        // 1.41 times _speed.
        _myRigidbody2D.velocity = new Vector2(x, y) * _speed;
    }
}
