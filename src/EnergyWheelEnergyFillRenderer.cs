/*
 * Fills a row of energy segments toward a target count, one segment every 0.05 seconds, and lights
 * temporary segments to preview energy about to be spent or gained.
 */
using UnityEngine;

public class EnergyWheelEnergyFillRenderer : MonoBehaviour {
    public EnergyWheelSegmentRenderer[] segments;
    public EnergyWheelSegmentRenderer[] temporarySegments;

    public int targetEnergy { get; private set; }
    public int currentEnergy { get; private set; }

    bool animateUp ;
    bool inAnimation ;
    float animationTimer ;

    void Awake() {
        this.targetEnergy = 0;
        this.currentEnergy = 0;
        this.SetEnergy(0);
    }

    void Update() {
        if(this.inAnimation == true) {
            this.animationTimer += Time.deltaTime;
            // Example: going from 2 to 5 turns on segments 2, 3 and 4 about 0.05 s apart.
            if(this.animationTimer > 0.05f) {
                this.animationTimer = 0;
                if(this.animateUp == true) {
                    segments[this.currentEnergy].SetActive(true);
                    this.currentEnergy += 1;
                    this.inAnimation = this.currentEnergy < this.targetEnergy;
                } else {
                    // Counting down switches off the top lit segment, index currentEnergy - 1.
                    segments[this.currentEnergy - 1].SetActive(false);
                    this.currentEnergy -= 1;
                    this.inAnimation = this.currentEnergy > this.targetEnergy;
                }
            }
        }
    }

    /// <summary>
    /// Energy must be between 0 and segments.Length, or the animation indexes past the array. A new
    /// target set mid-animation continues from the current count.
    /// </summary>
    public void SetEnergy(int energy) {
        this.ClearEnergy();
        // Called before targetEnergy changes, so the preview range is empty and every temporary
        // segment turns off.
        this.SetSpendEnergy(0);

        this.targetEnergy = energy;

        if(energy > this.currentEnergy) {
            this.animateUp = true;
            this.inAnimation = true;
        } else if(energy < this.currentEnergy) {
            this.animateUp = false;
            this.inAnimation = true;
        } else {
            this.inAnimation = false;
        }
    }

    /// <summary>
    /// Positive values mark the top spendEnergy segments below the target. Example: target 5 and
    /// spend 2 highlight 3 and 4; spend 7 clamps to 0..7 but hides them. Negative values mark
    /// segments above the target: target 3 and spend -2 show 3 and 4.
    /// </summary>
    public void SetSpendEnergy(int spendEnergy) { //handles an outcome of the "current spend energy" (energy just set)

        int highlightLowerBound, highlightUpperBound;

        bool highlightActive;
        if (spendEnergy > 0) {
            highlightLowerBound = this.targetEnergy - spendEnergy;
            if (highlightLowerBound < 0) highlightLowerBound = 0;
            highlightUpperBound = highlightLowerBound + spendEnergy;
            highlightActive = spendEnergy <= this.targetEnergy;
        } else {
            highlightLowerBound = this.targetEnergy;
            highlightUpperBound = this.targetEnergy - spendEnergy;
            if (highlightUpperBound >= temporarySegments.Length)
                highlightUpperBound = temporarySegments.Length;
            highlightActive = true;
        }

        for (var i = 0; i < this.temporarySegments.Length; i++) {
            var highlight = i >= highlightLowerBound && i < highlightUpperBound;

            this.temporarySegments[i].SetActive(highlightActive && highlight);
            this.temporarySegments[i].SetHighlight(highlight);
        }
    }

    void ClearEnergy() {
        for(var i = 0; i < this.segments.Length; i++) {
            this.segments[i].SetHighlight(false);
        }
    }
}
