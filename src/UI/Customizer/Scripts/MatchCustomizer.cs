/*
 * Fills the match-options labels once from the shared value assets, then hides its own GameObject.
 * Numbers are shown as text, and each flag shows "X" when true or stays empty when false.
 */
using TMPro;
using UnityEngine;

public class MatchCustomizer : MonoBehaviour
{
    [SerializeField] private RangedFloatSO lives;
    [SerializeField] private RangedFloatSO hp;
    [SerializeField] private RangedFloatSO energy;
    [SerializeField] private BoolSO enablePU;
    [SerializeField] private BoolSO enableCrates;

    [SerializeField] private TextMeshProUGUI livesGUI;
    [SerializeField] private TextMeshProUGUI hpGUI;
    [SerializeField] private TextMeshProUGUI energyGUI;
    [SerializeField] private TextMeshProUGUI powerupGUI;
    [SerializeField] private TextMeshProUGUI crateGUI;

    public void Start()
    {
        livesGUI.text = lives.value.ToString();
        hpGUI.text = hp.value.ToString();
        energyGUI.text = energy.value.ToString();
        
        if (enablePU.value)
        {
            powerupGUI.text = "X";
        }
        else
        {
            powerupGUI.text = "";
        }
        
        if (enableCrates.value)
        {
            crateGUI.text = "X";
        }
        else
        {
            crateGUI.text = "";
        }

        // Start runs only once per component, so reactivating the panel later does not refresh
        // these labels.
        gameObject.SetActive(false);
    }
}
