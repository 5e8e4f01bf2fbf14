/*
 * Each gizmo pass rotates the world positions of A and B by an inverse rotation and moves
 * AProjected and BProjected there. It then draws a line between the originals and one between the
 * projections. Finally it refills four inspector lists with the per-axis-pair angles of each pair,
 * in both directions.
 */
using UnityEngine;
using System.Collections.Generic;

public class MathCalculation : MonoBehaviour
{
    public Transform A;
    public Transform B;
    public Transform C;

    public Transform AProjected;
    public Transform BProjected;
    public Transform CProjected;

    public List<float> AToBAngles;
    public List<float> AToBProjectedAngles;

    public List<float> BToAAngles;
    public List<float> BToAProjectedAngles;

    public Color AColor;
    public Color BColor;

    public Quaternion ARotationInverse;
    public Quaternion BRotationInverse;

    public Transform RotationTransform;

    public void OnDrawGizmos()
    {
        // CalculateAngles reads all four transforms, so the whole pass stops if any one of them is
        // missing.
        if (A == null || B == null || AProjected == null || BProjected == null)
            return;

        // Without RotationTransform, each point is undone by its own rotation, so A and B can be
        // turned by different amounts; with it, both share one rotation.
        if (RotationTransform == null)
        {
            ARotationInverse = Quaternion.Inverse(A.rotation);
            BRotationInverse = Quaternion.Inverse(B.rotation);
        }
        else
        {
            ARotationInverse = Quaternion.Inverse(RotationTransform.rotation);
            BRotationInverse = Quaternion.Inverse(RotationTransform.rotation);
        }

        // Quaternion times position rotates about the world origin, not the object: A at (1,0,0)
        // with a rotation of 90° about Y maps to (0,0,1).
        AProjected.position = ARotationInverse * A.position;
        BProjected.position = BRotationInverse * B.position;

        Gizmos.DrawLine(A.position, B.position);

        Gizmos.DrawLine(AProjected.position, BProjected.position);

        CalculateAngles();
    }

    void CalculateAngles()
    {
        // Clearing first keeps each list at exactly six entries after every pass.
        AToBAngles.Clear();
        AToBProjectedAngles.Clear();

        BToAAngles.Clear();
        BToAProjectedAngles.Clear();

        CalculateAngle(AToBAngles, A.transform.position, B.transform.position);
        CalculateAngle(AToBProjectedAngles, AProjected.transform.position, BProjected.transform.position);

        // The delta is the negation of the A-to-B delta, so each angle differs by 180° unless both
        // of its components are zero, in which case Atan2 gives 0.
        CalculateAngle(BToAAngles, B.transform.position, A.transform.position);
        CalculateAngle(BToAProjectedAngles, BProjected.transform.position, AProjected.transform.position);
    }

    /// <summary>
    /// Appends six angles in degrees, one per ordered axis pair of start minus end, e.g. delta = (1,
    /// 1, 0) gives 45, 90, 45, 90, 0, 0.
    /// </summary>
    public void CalculateAngle(List<float> storage, Vector3 start, Vector3 end)
    {
        Vector3 delta = start - end;
        storage.Add(Mathf.Atan2(delta.x, delta.y) * Mathf.Rad2Deg);
        storage.Add(Mathf.Atan2(delta.x, delta.z) * Mathf.Rad2Deg);

        storage.Add(Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg);
        storage.Add(Mathf.Atan2(delta.y, delta.z) * Mathf.Rad2Deg);

        storage.Add(Mathf.Atan2(delta.z, delta.x) * Mathf.Rad2Deg);
        storage.Add(Mathf.Atan2(delta.z, delta.y) * Mathf.Rad2Deg);

    }
}
