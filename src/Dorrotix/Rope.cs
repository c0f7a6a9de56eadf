/*
 * Builds a physical rope between two transforms from a chain of hinge-jointed link prefabs, draws
 * it through a RopeRenderer, and splits it in two when cut. Generate must run first, because
 * Update uses the renderer it creates. It takes the prefabs and density from RopeManager.Instance,
 * lays the links out along a straight line, hinges each link to the previous body, and adds a
 * final hinge on targetB. Cut builds two new ropes that meet at the cut link and destroys this
 * one. A rope with no anchored element fades away, either right away or when a player end raises
 * OnRopeFade.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dorrotix
{
    public class Rope : MonoBehaviour
    {
        /// <summary>
        /// Pieces just created by Cut start with a timer of 0, so they ignore the blade for their
        /// first 0.3 s.
        /// </summary>
        public bool CanBeCut
        {
            get
            {
                return survivalTimer >= 0.3f;
            }
        }

        public Transform targetA;
        public Transform targetB;

        /// <summary>
        /// The spacing between links in world units; Generate overwrites it with RopeManager's
        /// value.
        /// </summary>
        private float dencity = 1f;
        private float survivalTimer;

        /// <summary>
        /// Ordered from targetA, through each link, to targetB, which is the order the renderer
        /// draws.
        /// </summary>
        private List<Transform> chainList = new List<Transform>();
        private Vector3[] chainPositions;
        private RopeRenderer ropeRenderer;
        private GameObject ropeChainPrefab;
        private HingeJoint2D finalJointConnection;

        private void Update()
        {
            if(chainList != null)
            {
                ropeRenderer.DrawRope(chainList);
            }

            survivalTimer += Time.deltaTime;
        }

        /// <summary>
        /// A hinge left on targetB after its link is gone would pin targetB to the world.
        /// </summary>
        private void OnDestroy()
        {
            Destroy(finalJointConnection);
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;

            if(targetA != null && targetB != null)
            {
                Gizmos.DrawLine(targetA.position, targetB.position);
            }
        }

        private void GenerateChainPositions()
        {
            // If an end is missing or both ends are the same, chainPositions stays null and no
            // links are built. The empty chain list then passes the fade check, so such a rope
            // fades.
            if(targetA != null && targetB != null && targetA != targetB)
            {
                // The int cast floors the count. For example, ends 3.5 units apart with density 1
                // give 3 intervals and 4 links about 1.17 apart. Ends closer together than density
                // give a single link on targetB.
                int pointAmount = (int)((targetA.position - targetB.position).magnitude / dencity);
                chainPositions = new Vector3[pointAmount + 1];

                for (int i = 0; i < pointAmount; i++)
                {
                    // Index 0 sits exactly on targetA.
                    chainPositions[i] = Vector3.Lerp(targetA.position, targetB.position, i / (float)pointAmount);
                }

                // The last link is placed exactly on targetB rather than through the Lerp.
                chainPositions[pointAmount] = targetB.position;
            }
        }

        private void GenerateChains()
        {
            if(chainPositions != null)
            {
                // If targetA has no Rigidbody2D this is null, and a HingeJoint2D with no connected
                // body is pinned to a fixed world point.
                Rigidbody2D lastChainRb = targetA.GetComponent<Rigidbody2D>();
                chainList.Add(targetA);

                for (int j = 0; j < chainPositions.Length; j++)
                {
                    GameObject chainJoint = Instantiate(ropeChainPrefab, chainPositions[j], Quaternion.identity, transform);

                    chainList.Add(chainJoint.transform);

                    HingeJoint2D hingeJoint = chainJoint.GetComponent<HingeJoint2D>();
                    hingeJoint.connectedBody = lastChainRb;
                    hingeJoint.autoConfigureConnectedAnchor = false;

                    lastChainRb = chainJoint.GetComponent<Rigidbody2D>();
                }

                chainList.Add(targetB);

                // Every rope ending at targetB adds another hinge to it, removed with the rope.
                finalJointConnection = targetB.gameObject.AddComponent<HingeJoint2D>();
                // Joins targetB to the last link, closing the chain.
                finalJointConnection.connectedBody = lastChainRb;
            }
        }

        /// <summary>
        /// The rope fades only if every entry in chainList, ends included, has a non-kinematic
        /// Rigidbody2D and is tagged neither Player nor Solid. For example, one end without a
        /// Rigidbody2D is enough to keep the rope.
        /// </summary>
        private void CheckIfShouldFade()
        {
            bool foundMovableChain = true;

            for (int i = 0; i < chainList.Count; i++)
            {
                if (chainList[i].CompareTag("Player") || chainList[i].CompareTag("Solid"))
                {
                    foundMovableChain = false;
                    break;
                }

                Rigidbody2D chainRb = chainList[i].GetComponent<Rigidbody2D>();

                if (chainRb != null)
                {
                    if (chainRb.isKinematic)
                    {
                        foundMovableChain = false;
                        break;
                    }
                }
                else
                {
                    foundMovableChain = false;
                    break;
                }
            }

            if (foundMovableChain)
            {
                Fade();
            }
        }

        /// <summary>
        /// Unhooks this rope from any player end, so a later OnRopeFade no longer reaches it. Then
        /// it starts the renderer's fade, which ends by destroying this rope object.
        /// </summary>
        private void Fade()
        {
            if(targetA.GetComponent<PlayerController>() != null)
            {
                targetA.GetComponent<PlayerController>().OnRopeFade -= Fade;
            }

            if(targetB.GetComponent<PlayerController>() != null)
            {
                targetB.GetComponent<PlayerController>().OnRopeFade -= Fade;
            }

            ropeRenderer.isFading = true;
        }

        public void Generate(Transform a, Transform b)
        {
            ropeRenderer = Instantiate(RopeManager.Instance.ropeRendererPrefab, transform);

            targetA = a;
            targetB = b;
            ropeChainPrefab = RopeManager.Instance.ropeChainPrefab;
            dencity = RopeManager.Instance.dencity;

            // Ends tagged none of Player, Node or Solid are reparented under this rope, so they
            // are destroyed with it. This is how the extra links that Cut creates under the old
            // rope move to the new piece before the old rope goes. Player ends instead subscribe
            // Fade to OnRopeFade.
            if (!a.CompareTag("Player") && !a.CompareTag("Node") && !a.CompareTag("Solid"))
            {
                a.parent = transform;
            }
            else if(a.CompareTag("Player"))
            {
                a.GetComponent<PlayerController>().OnRopeFade += Fade;
            }

            if (!b.CompareTag("Player") && !b.CompareTag("Node") && !b.CompareTag("Solid"))
            {
                b.parent = transform;

            }
            else if (b.CompareTag("Player"))
            {
                b.GetComponent<PlayerController>().OnRopeFade += Fade;
            }

            // The order matters: the positions need both targets, the links need the positions,
            // and the fade check needs the finished chain list.
            GenerateChainPositions();
            GenerateChains();

            CheckIfShouldFade();
        }

        public void Cut(Transform chain, Vector3 cutPoint)
        {
            if (!CanBeCut)
            {
                return;
            }

            // Both ends stop calling this rope's Fade; the two new pieces subscribe again in their
            // own Generate calls.
            if (targetA.GetComponent<PlayerController>() != null)
            {
                targetA.GetComponent<PlayerController>().OnRopeFade -= Fade;
            }

            if (targetB.GetComponent<PlayerController>() != null)
            {
                targetB.GetComponent<PlayerController>().OnRopeFade -= Fade;
            }

            // Ends that implement ITrigerable, such as MoveLoop, are told about the cut. This
            // happens even if the given chain is not one of this rope's links.
            if (targetA.GetComponent<ITrigerable>() != null)
            {
                targetA.GetComponent<ITrigerable>().Trigger();
            }

            if (targetB.GetComponent<ITrigerable>() != null)
            {
                targetB.GetComponent<ITrigerable>().Trigger();
            }

            // The reset matters only when the chain is not found and this rope survives; it then
            // cannot be cut again for 0.3 s.
            survivalTimer = 0f;

            // Cut it apart
            if (chainList.Contains(chain)) // If passed the valid chain
            {
                // Each side gets a fresh link copy at the cut link's position and rotation, with
                // the prefab's hinge removed. As targetB of the left piece, the copy's only joint
                // is the one Generate adds. As targetA of the right piece, it has no joint of its
                // own, so that end hangs free. Both pieces are laid out straight between their
                // ends, not in the old links' shape.
                int chainIndex = chainList.IndexOf(chain);

                GameObject left = new GameObject(transform.name + " Cut Left");
                GameObject leftExtraChain = Instantiate(ropeChainPrefab, chainList[chainIndex].position, chainList[chainIndex].rotation,
                    transform);
                Destroy(leftExtraChain.GetComponent<HingeJoint2D>());
                left.AddComponent<Rope>().Generate(targetA, leftExtraChain.transform);


                GameObject right = new GameObject(transform.name + " Cut Right");
                GameObject rightExtraChain = Instantiate(ropeChainPrefab, chainList[chainIndex].position, chainList[chainIndex].rotation,
                    transform);
                Destroy(rightExtraChain.GetComponent<HingeJoint2D>());
                right.AddComponent<Rope>().Generate(rightExtraChain.transform, targetB);

                // Destroying this object also destroys its child links and renderer, and through
                // OnDestroy it removes the hinge it added to targetB.
                Destroy(gameObject);
            }
        }
    }
}
