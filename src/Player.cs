/*
 * Moves the player along the x and z axes in steps that come to rest on whole-number positions.
 * Each frame with no text box open, Check sweeps the rigidbody one unit each way to fill
 * collisionCheck. Held direction buttons then fill movingCheck with at most one active direction,
 * and the position moves toward the next whole number that way. After a button is released the
 * player keeps sliding to a whole number, and lastLastDirection lets a turn finish aligning the
 * axis it left. TextBox, Pickup and ShovelGet only set flags and the held item.
 */
using System;

using UnityEngine;

using Boo.Lang.Runtime;

[Serializable]
public class Player : MonoBehaviour
{
    public CharacterController cc;

    public bool textActive;

    public bool moving;

    public float speed;

    public bool isHolding;

    public GameObject heldItem;

    public bool hasShovel;

    /// <summary>
    /// The direction of the newest accepted press; it stays set after release so that Update can
    /// finish the step.
    /// </summary>
    public string lastDirection;

    /// <summary>
    /// The direction before lastDirection, updated only when the direction changes; for Left
    /// followed by Up, it becomes Left.
    /// </summary>
    public string lastLastDirection;

    /// <summary>
    /// The value lastDirection held before the latest accepted press; it is compared with
    /// lastDirection at the end of Update.
    /// </summary>
    public string lastFrameDirection;

    public Collider activeSelection;

    /// <summary>
    /// Four boxed ints: index 0 is Left, 1 Right, 2 Up (+z) and 3 Down (-z). A 1 marks the
    /// direction being moved this frame.
    /// </summary>
    public UnityScript.Lang.Array movingCheck;

    /// <summary>
    /// Uses the same indices as movingCheck; a 1 means Check found something within one unit in
    /// that direction.
    /// </summary>
    public UnityScript.Lang.Array collisionCheck;

    public Player()
    {
        speed = 5f;
        movingCheck = new UnityScript.Lang.Array(new object[] {0, 0, 0, 0});
        collisionCheck = new UnityScript.Lang.Array(new object[] {0, 0, 0, 0});
    }

    /// <summary>
    /// While textActive is set nothing here runs, so the player stops wherever it is, even between
    /// whole numbers, and resumes snapping once TextBox(false) clears the flag.
    /// </summary>
    public virtual void Update()
    {
        if (!textActive)
        {
            Check();
            // A direction is accepted only if its button is held, nothing blocks it and no other
            // flag is 1. Flags are checked in the order Left, Right, Up, Down, so a direction held
            // from earlier frames keeps priority: holding Up and then adding Left leaves Left
            // refused while Up's flag is still 1. If two buttons are pressed from rest in the same
            // frame, the one earlier in that order wins.
            if (Input.GetButton("Left") && RuntimeServices.EqualityOperator(collisionCheck[0], 0) && RuntimeServices.EqualityOperator(movingCheck[1], 0) && RuntimeServices.EqualityOperator(movingCheck[2], 0) && RuntimeServices.EqualityOperator(movingCheck[3], 0))
            {
                // Copies the old direction before overwriting it; when Left is held steadily, both
                // end up as Left and lastLastDirection is left alone.
                lastFrameDirection = lastDirection;
                lastDirection = "Left";
                movingCheck[0] = 1;
                movingCheck[1] = 0;
                movingCheck[2] = 0;
                movingCheck[3] = 0;
            }
            else
            {
                movingCheck[0] = 0;
            }

            if (Input.GetButton("Right") && RuntimeServices.EqualityOperator(collisionCheck[1], 0) && RuntimeServices.EqualityOperator(movingCheck[0], 0) && RuntimeServices.EqualityOperator(movingCheck[2], 0) && RuntimeServices.EqualityOperator(movingCheck[3], 0))
            {
                lastFrameDirection = lastDirection;
                lastDirection = "Right";
                movingCheck[1] = 1;
                movingCheck[0] = 0;
                movingCheck[2] = 0;
                movingCheck[3] = 0;
            }
            else
            {
                movingCheck[1] = 0;
            }

            if (Input.GetButton("Up") && RuntimeServices.EqualityOperator(collisionCheck[2], 0) && RuntimeServices.EqualityOperator(movingCheck[0], 0) && RuntimeServices.EqualityOperator(movingCheck[1], 0) && RuntimeServices.EqualityOperator(movingCheck[3], 0))
            {
                lastFrameDirection = lastDirection;
                lastDirection = "Up";
                movingCheck[2] = 1;
                movingCheck[0] = 0;
                movingCheck[1] = 0;
                movingCheck[3] = 0;
            }
            else
            {
                movingCheck[2] = 0;
            }

            if (Input.GetButton("Down") && RuntimeServices.EqualityOperator(collisionCheck[3], 0) && RuntimeServices.EqualityOperator(movingCheck[0], 0) && RuntimeServices.EqualityOperator(movingCheck[1], 0) && RuntimeServices.EqualityOperator(movingCheck[2], 0))
            {
                lastFrameDirection = lastDirection;
                lastDirection = "Down";
                movingCheck[3] = 1;
                movingCheck[0] = 0;
                movingCheck[1] = 0;
                movingCheck[2] = 0;
            }
            else
            {
                movingCheck[3] = 0;
            }

            if (RuntimeServices.EqualityOperator(movingCheck[0], 1))
            {
                // The target lies beyond the next whole number below, so while the button is held
                // the player keeps moving at speed units per second; from x 2.6 the target is 1.
                float newX = Mathf.MoveTowards(transform.position.x, Mathf.Floor(transform.position.x - 1), speed * Time.deltaTime);
                Vector3 position = transform.position;
                position.x = newX;
                transform.position = position;
            }

            if (RuntimeServices.EqualityOperator(movingCheck[1], 1))
            {
                float newX = Mathf.MoveTowards(transform.position.x, Mathf.Ceil(transform.position.x + 1), speed * Time.deltaTime);
                Vector3 position = transform.position;
                position.x = newX;
                transform.position = position;
            }

            if (RuntimeServices.EqualityOperator(movingCheck[2], 1))
            {
                float newZ = Mathf.MoveTowards(transform.position.z, Mathf.Ceil(transform.position.z + 1), speed * Time.deltaTime);
                Vector3 position = transform.position;
                position.z = newZ;
                transform.position = position;
            }

            if (RuntimeServices.EqualityOperator(movingCheck[3], 1))
            {
                float newZ = Mathf.MoveTowards(transform.position.z, Mathf.Floor(transform.position.z - 1), speed * Time.deltaTime);
                Vector3 position = transform.position;
                position.z = newZ;
                transform.position = position;
            }

            // After release, the player slides to the next whole number in the direction it was
            // going: released at x 2.6, it stops at 2 going Left and at 3 going Right.
            if (lastDirection == "Left" && RuntimeServices.EqualityOperator(movingCheck[0], 0))
            {
                float newX = Mathf.MoveTowards(transform.position.x, Mathf.Floor(transform.position.x), speed * Time.deltaTime);
                Vector3 position = transform.position;
                position.x = newX;
                transform.position = position;
            }

            if (lastDirection == "Right" && RuntimeServices.EqualityOperator(movingCheck[1], 0))
            {
                float newX = Mathf.MoveTowards(transform.position.x, Mathf.Ceil(transform.position.x), speed * Time.deltaTime);
                Vector3 position = transform.position;
                position.x = newX;
                transform.position = position;
            }

            if (lastDirection == "Up" && RuntimeServices.EqualityOperator(movingCheck[2], 0))
            {
                float newZ = Mathf.MoveTowards(transform.position.z, Mathf.Ceil(transform.position.z), speed * Time.deltaTime);
                Vector3 position = transform.position;
                position.z = newZ;
                transform.position = position;
            }

            if (lastDirection == "Down" && RuntimeServices.EqualityOperator(movingCheck[3], 0))
            {
                float newZ = Mathf.MoveTowards(transform.position.z, Mathf.Floor(transform.position.z), speed * Time.deltaTime);
                Vector3 position = transform.position;
                position.z = newZ;
                transform.position = position;
            }

            // After a turn from a horizontal to a vertical move, x keeps sliding to the whole
            // number the earlier move was heading for, so the new move ends aligned on both axes.
            if (lastDirection == "Up" || lastDirection == "Down")
            {
                if (lastLastDirection == "Left")
                {
                    if (transform.position.x != Mathf.Floor(transform.position.x))
                    {
                        float newX = Mathf.MoveTowards(transform.position.x, Mathf.Floor(transform.position.x), speed * Time.deltaTime);
                        Vector3 position = transform.position;
                        position.x = newX;
                        transform.position = position;
                    }
                }

                if (lastLastDirection == "Right")
                {
                    if (transform.position.x != Mathf.Ceil(transform.position.x))
                    {
                        float newX = Mathf.MoveTowards(transform.position.x, Mathf.Ceil(transform.position.x), speed * Time.deltaTime);
                        Vector3 position = transform.position;
                        position.x = newX;
                        transform.position = position;
                    }
                }
            }

            // The same happens for z after a turn from a vertical to a horizontal move.
            if (lastDirection == "Left" || lastDirection == "Right")
            {
                if (lastLastDirection == "Up")
                {
                    if (transform.position.z != Mathf.Ceil(transform.position.z))
                    {
                        float newZ = Mathf.MoveTowards(transform.position.z, Mathf.Ceil(transform.position.z), speed * Time.deltaTime);
                        Vector3 position = transform.position;
                        position.z = newZ;
                        transform.position = position;
                    }
                }

                if (lastLastDirection == "Down")
                {
                    if (transform.position.z != Mathf.Floor(transform.position.z))
                    {
                        float newZ = Mathf.MoveTowards(transform.position.z, Mathf.Floor(transform.position.z), speed * Time.deltaTime);
                        Vector3 position = transform.position;
                        position.z = newZ;
                        transform.position = position;
                    }
                }
            }

            // Facing changes on the press itself, even when the move is blocked or refused: yaw
            // 270 for Left, 90 for Right, 0 for Up and 180 for Down.
            if (Input.GetButtonDown("Left"))
            {
                transform.eulerAngles = new Vector3(0, 270, 0);
            }

            if (Input.GetButtonDown("Right"))
            {
                transform.eulerAngles = new Vector3(0, 90, 0);
            }

            if (Input.GetButtonDown("Up"))
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
            }

            if (Input.GetButtonDown("Down"))
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
            }

            if (lastFrameDirection != lastDirection)
            {
                lastLastDirection = lastFrameDirection;
            }
        }
    }

    /// <summary>
    /// Each test sweeps the rigidbody's colliders one unit along a world axis, and DrawLine marks
    /// any hit in the Scene view. The flags are rebuilt on every call, so they reflect the current
    /// frame only.
    /// </summary>
    public virtual void Check()
    {
        RaycastHit left;
        if (rigidbody.SweepTest(-Vector3.right, out left, 1))
        {
            Debug.DrawLine(transform.position, left.point);
            collisionCheck[0] = 1;
        }
        else
        {
            collisionCheck[0] = 0;
        }

        RaycastHit right;
        if (rigidbody.SweepTest(Vector3.right, out right, 1))
        {
            Debug.DrawLine(transform.position, right.point);
            collisionCheck[1] = 1;
        }
        else
        {
            collisionCheck[1] = 0;
        }

        RaycastHit up;
        if (rigidbody.SweepTest(Vector3.forward, out up, 1))
        {
            Debug.DrawLine(transform.position, up.point);
            collisionCheck[2] = 1;
        }
        else
        {
            collisionCheck[2] = 0;
        }

        RaycastHit down;
        if (rigidbody.SweepTest(-Vector3.forward, out down, 1))
        {
            Debug.DrawLine(transform.position, down.point);
            collisionCheck[3] = 1;
        }
        else
        {
            collisionCheck[3] = 0;
        }
    }

    /// <summary>
    /// True when num has no fractional part: 3 gives true, while 2.5 and -2.5 give false.
    /// </summary>
    public virtual bool isWhole(float num)
    {
        return num == Mathf.Floor(num);
    }

    public virtual void ShovelGet()
    {
        hasShovel = true;
    }

    /// <summary>
    /// Toggles rather than sets: a call made while holding clears heldItem whatever item is passed,
    /// so each pick-up and each drop needs exactly one call.
    /// </summary>
    public virtual void Pickup(GameObject item)
    {
        if (!isHolding)
        {
            isHolding = true;
            heldItem = item;
        }
        else if (isHolding)
        {
            isHolding = false;
            heldItem = null;
        }
    }

    /// <summary>
    /// A true status freezes all of Update; false lets movement resume.
    /// </summary>
    public virtual void TextBox(bool status)
    {
        if (status == true)
        {
            textActive = true;
        }
        else if (!status)
        {
            textActive = false;
        }
    }
}
