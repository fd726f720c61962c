/*
 * Keeps a single shared instance that produces formation slot lists: local offsets around a leader
 * at the origin, either read from its child transforms or generated as rings. FormationHandler
 * asks for a list on Start and again when its fleet outgrows it, then copies the slots and adds
 * its own random offsets.
 */
using System.Collections.Generic;
using UnityEngine;

public class FormationBuilder : MonoBehaviour {

    public static FormationBuilder instance;

    /// <summary>
    /// A slot is a struct, so calling these methods on a List element changes only a copy; callers
    /// replace whole entries instead.
    /// </summary>
    public struct FormationPosition{
        public Vector2 localPosition;
        public Vector2 randomFactor;
        public Vector2 randomFactorCurrent;
        public bool isTaken;

        public FormationPosition(Vector2 position) {
            this.localPosition = position;
            this.randomFactor = Vector2.zero;
            this.randomFactorCurrent = Vector2.zero;
            this.isTaken = false;
        }

        public FormationPosition(Vector2 position, Vector2 randomFactor) {
            this.localPosition = position;
            this.randomFactor = randomFactor;
            this.randomFactorCurrent = Vector2.zero;
            this.isTaken = false;
        }

        /// <summary>
        /// Adds randomFactorCurrent, not randomFactor.
        /// </summary>
        public Vector2 TakePosition() {
            return this.localPosition + this.randomFactorCurrent;
        }

        public void ReleasePosition() {
            isTaken = false;
        }

        public void ChangePosition(Vector2 newPosition) {
            this.localPosition = newPosition;
        }

        public void ChangeCurrentRandomFactor(Vector2 vector) {
            this.randomFactorCurrent = vector;
        }
    }

    /// <summary>
    /// The first instance keeps the static slot; any later one destroys its own GameObject.
    /// </summary>
    void Awake() {
        if (instance == null) {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public List< FormationPosition > GetFormation() {
        var points = new List<FormationPosition>();

        for(var i = 0; i < this.transform.childCount; i++) {
            points.Add(new FormationPosition(this.transform.GetChild(i).localPosition));
        }

        return points;
    }

    /// <summary>
    /// Returns null for zero or less. Otherwise starts at the origin and adds whole rings until at
    /// least i slots exist: ring k starts 1.1 units right of the previous ring's start, then walks
    /// 2k, 2k, 2k and 2k-1 diagonal steps, giving 8k slots. After k rings the total is 1 + 4k(k+1),
    /// so a request for 100 returns 121 slots.
    /// </summary>
    public List<FormationPosition> CreateFormation(int i) {
        if (i > 0)
        {
            var points = new List<FormationPosition>();

            var horizontalTotal = Vector2.right * 1.1f;
            var topLeftPosition = new Vector2(-0.7f, -0.9f);
            var bottomLeftPosition = new Vector2(-0.7f, 0.9f);
            var topRightPosition = new Vector2(0.7f, -0.9f);
            var bottomRightPosition = new Vector2(0.7f, 0.9f);

            points.Add(new FormationPosition(Vector2.zero));

            var count = 0;

            var counterHelper = 1;

            while (points.Count < i)
            {
                // count is the number of diagonal slots in the previous ring, so this index lands
                // on that ring's first slot; on the first pass it is 0 and picks the origin.
                points.Add(new FormationPosition(horizontalTotal + points[points.Count - count - 1].localPosition));
                count = 0;

                for (var j = 0; j < 2 * (counterHelper); j++)
                {
                    points.Add(new FormationPosition(topLeftPosition + points[points.Count - 1].localPosition));
                    count++;
                }

                for (var j = 0; j < 2 * (counterHelper); j++)
                {
                    points.Add(new FormationPosition(bottomLeftPosition + points[points.Count - 1].localPosition));
                    count++;
                }

                for (var j = 0; j < 2 * (counterHelper); j++)
                {
                    points.Add(new FormationPosition(bottomRightPosition + points[points.Count - 1].localPosition));
                    count++;
                }

                for (var j = 0; j < (2 * (counterHelper) - 1); j++)
                {
                    points.Add(new FormationPosition(topRightPosition + points[points.Count - 1].localPosition));
                    count++;
                }

                counterHelper++;

            }

            return points;
        }
        return null;
    }
}
