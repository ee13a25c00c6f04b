/*
 * Moves a pickup star by setting its Rigidbody2D velocity every 0.02 s, and flips the vertical
 * direction when it bumps layer 8 or 11 after moving. A hit counter, reset every second, switches
 * to random velocities once it reaches 10. A contact held past DurationStay also counts as a hit.
 * Touching the Player grants 15 seconds of immortality through FlickerPlayer and destroys the
 * star.
 */
using UnityEngine;

public class StarMoveControl : MonoBehaviour 
{
    #region Publics
    public float MoveX;
    public float MoveY;
    #endregion

    #region Private
    private float _distanceMove;
    private Vector2 _curVt;
    private Rigidbody2D _rig;
    private int _countCollider;

    private float DurationLoop = 0.02f;
    private float DurationStay = 0.06f;
    private bool ShouldChangeDirect;
    #endregion

    #region UnityCallbacks
    void Start () 
	{
        _rig = GetComponent<Rigidbody2D>();
        _curVt = transform.position;
        InvokeRepeating("UpDateCountCollider", 1f, 1f);

        InvokeRepeating("MoveStar", DurationLoop, DurationLoop);
    }
    private void MoveStar()
    {
        DurationStay -= DurationLoop;

        if (DurationStay < 0)
        {
            ShouldChangeDirect = true;
        }

        // Velocity is reapplied only while at most 2 units were travelled since the last flip;
        // beyond that, the body keeps whatever velocity it has.
        if (_distanceMove <= 2 && _countCollider < 10)
        {
            _rig.velocity = new Vector2(MoveX, MoveY);
        }
        else if (_countCollider >= 10)
        {
            // Integer Range excludes the maximum, so each axis is one of -3 to 2.
            float x = Random.Range(-3, 3);
            float y = Random.Range(-3, 3);
            _rig.velocity = new Vector2(x, y);
        }
        _distanceMove += Vector2.Distance(transform.position, _curVt);
        _curVt = transform.position;
    }

    void UpDateCountCollider()
    {
      
        _countCollider = 0;
    }

    void OnCollisionEnter2D(Collision2D coll) 
	{
		if (coll.gameObject.layer == 8 || coll.gameObject.layer == 11)
		{
            // A repeat hit with no movement since the last flip is ignored, so one contact flips
            // only once.
            if (_distanceMove != 0)
            {
                _countCollider++;
                MoveY = -1 * MoveY;
                _distanceMove = 0;
            }
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "Player")
		{
			other.GetComponent<FlickerPlayer>().BecomeImmortal(15f);
			Destroy(this.gameObject);
		}
	}

    private void OnCollisionStay2D(Collision2D coll)
    {
        if (coll.gameObject.layer == 8 || coll.gameObject.layer == 11)
        {
            // A held contact counts once each time DurationStay runs out, after which the 0.06 s
            // wait restarts.
            if (ShouldChangeDirect)
            {
                _countCollider++;
                ShouldChangeDirect = false;
                DurationStay = 0.06f;
            }
        }
    }
    #endregion
}
