/*
 * A placeable trap with a lure of type "princess" (strength 1000, radius 10) that, when waved at a
 * position, plays a random call clip and its "Cooeey" animation trigger. It then passes its lure
 * to GameMaster.LureActor and records each non-null actor returned, once only. A recorded
 * townsperson that enters its trigger collider is told it reached its wander target and is removed
 * from the record.
 */
using UnityEngine;

public class Princess : PlaceableTrap, IWaver {
    public AudioClip[] cooeeys;
    public override void init() {
        base.init();

        trapLure.lureType = "princess";
        trapLure.lureStrength = 1000;
        trapLure.modifier = "";
        trapLure.lureRadius = 10;
        anim = GetComponentInChildren<Animator>();
        // Tips the model to 90 degrees on X while keeping its current Y and Z rotation.
        transform.rotation = Quaternion.Euler(90, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
    }

    override protected void Activate() {
        base.Activate();
    }
    public void WaveEffect(Vector3 atPosition) {

        GameObject attackTarget;
        // With no lure target set, lured actors are pointed at the princess herself.
        if (lureTarget != null) {
            attackTarget = lureTarget;
        } else {
            attackTarget = gameObject;
        }

        audio.clip = cooeeys[Random.Range(0, cooeeys.Length)];
        audio.Play();
        anim.SetTrigger("Cooeey");

        foreach (ILurable l in GameMaster.LureActor(trapLure, atPosition, attackTarget, gameObject)) {
            if (l != null && !luredActors.Contains(l))
                luredActors.Add(l);
        }
    }
    protected override void OnTriggerEnter(Collider other) {
        Townsfolk t = other.gameObject.GetComponent<Townsfolk>();
        if (t != null && luredActors.Contains(t.GetComponent<ILurable>())) {
            t.ReachedWanderTarget(trapLure.lureType);

            luredActors.Remove(t.GetComponent<ILurable>());
        }
    }
}
