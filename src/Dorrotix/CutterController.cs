/*
 * Drives the rope-cutting blade with the mouse. Pressing the left button places the cutter body at
 * the cursor and shows it. Holding the button moves the body along with the cursor in physics
 * steps, and releasing it hides the body. Update reads the input and toggles the state, while
 * FixedUpdate does the movement. Camera.main is looked up lazily and cached, and both paths check
 * it because a press that finds the cutter already active skips the lookup in Update.
 */
using UnityEngine;

namespace Dorrotix
{
    public class CutterController : MonoBehaviour
    {
        [SerializeField] private Rigidbody2D cutterRB;

        private bool isCutting;

        private Camera mainCamera;

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                if(!isCutting)
                {
                    isCutting = true;
                }

                if (!cutterRB.gameObject.activeSelf)
                {
                    if (mainCamera == null)
                    {
                        mainCamera = Camera.main;
                    }

                    // A depth of 10 puts the point in front of the camera; at depth 0 a
                    // perspective camera would return its own position. The body is placed before
                    // it is activated, so it appears at the cursor rather than at its previous
                    // spot.
                    cutterRB.transform.position = mainCamera.ScreenToWorldPoint(Input.mousePosition + Vector3.forward * 10f);
                    cutterRB.gameObject.SetActive(true);
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                if (isCutting)
                {
                    isCutting = false;
                }

                if (cutterRB.gameObject.activeSelf)
                {
                    cutterRB.gameObject.SetActive(false);
                }
            }
        }

        private void FixedUpdate()
        {
            if (isCutting)
            {
                if(mainCamera == null)
                {
                    mainCamera = Camera.main;
                }

                Vector3 newCutterPos = mainCamera.ScreenToWorldPoint(Input.mousePosition + Vector3.forward * 10f);
                // MovePosition moves the body inside the physics step, where its trigger contacts
                // with chain links are found.
                cutterRB.MovePosition(newCutterPos);
            }
        }
    }
}
