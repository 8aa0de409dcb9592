/*
 * Shows a character's health, energy and lives in a bar that is unparented on wake and then
 * follows its former parent. It redraws only when the root's Health, Energy and KOManager raise
 * events, subscribed while enabled, and KOManager can also force a full redraw or remove the bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    Health health;
    Energy energy;
    KOManager koMan;

    [SerializeField] Image healthBar;
    [SerializeField] Image energyBar;
    [SerializeField] GameObject lives;
    [SerializeField] Text livesText;

    [SerializeField] float yOffset;
    /* RGB color using floats between 0-1 
         * https://docs.unity3d.com/ScriptReference/Gradient.html
         */
    Transform owner; 
    Gradient gradient;

    Coroutine showLivesCo;

    
    void Awake()
    {
                
        health = transform.root.GetComponent<Health>();
        energy = transform.root.GetComponent<Energy>();
        koMan = transform.root.GetComponent<KOManager>();
        lives.SetActive(false);
        SetupGradient();
        // Runs after the lookups, since once the bar is unparented its transform.root is no longer
        // the character.
        Detach();
    }

    void Update()
    {
        FollowOwner();
    }
    #region Subscription
    private void OnEnable()
    {
        // Relies on Awake having filled health, energy and koMan, which Unity does before
        // OnEnable.
        health.OnHPChange += UpdateHealth;
        health.OnLivesChange += UpdateLives;
        energy.OnEnergyChange += UpdateEnergy;

        koMan.OnUIReset += UpdateAll;
        koMan.OnUnitDestroy += CleanUp;

    }
    private void OnDisable()
    {
        health.OnHPChange -= UpdateHealth;
        health.OnLivesChange -= UpdateLives;
        energy.OnEnergyChange -= UpdateEnergy;

        koMan.OnUIReset -= UpdateAll;
        koMan.OnUnitDestroy -= CleanUp;
    }
    #endregion

    #region Updates
    void UpdateHealth()
    {
        // The fill ratio also picks the gradient color, so 30 of 100 HP gives 0.3, a shade between
        // red and yellow.
        healthBar.fillAmount = health.CurrentHP / health.MaxHP;
        healthBar.color = gradient.Evaluate(healthBar.fillAmount);
    }
    void UpdateEnergy()
    {
        energyBar.fillAmount = energy.CurrentEnergy / energy.MaxEnergy;
    }

    void UpdateLives()
    {
        livesText.text = "x" + health.CurrentLives;
        // Restarting means a second change within two seconds keeps the counter up instead of
        // letting the earlier coroutine hide it.
        if (showLivesCo != null)
        {
            StopCoroutine(showLivesCo);
        }

        showLivesCo = StartCoroutine(ShowLivesCoroutine());
    }
    void UpdateAll()
    {
        UpdateHealth();
        UpdateLives();
        UpdateEnergy();
    }
    #endregion

    #region Positioning
    void Detach()
    {
        // Stores the parent as owner before unparenting, so the bar can still track the character
        // without inheriting its rotation or scale.
        owner = transform.parent;
        transform.parent = null;
        transform.position = new Vector2(0, yOffset);
    }
    void FollowOwner()
    {
        // Owner at (3,1) with yOffset 2 puts the bar at (3,3).
        transform.position = (Vector2)owner.position + Vector2.up * yOffset;
    }
    #endregion

    IEnumerator ShowLivesCoroutine()
    {
        lives.gameObject.SetActive(true);
        float startTime = Time.time;

        // Compares against game time each frame, so the lives counter hides two seconds after the
        // last change.
        while(Time.time < (startTime + 2))
        {
            yield return null;
        }

        lives.gameObject.SetActive(false);
    }

    #region Gradient
    /* RGB color using floats between 0-1 
     * https://docs.unity3d.com/ScriptReference/Gradient.html
     */
     void SetupGradient()
    {
        gradient = new Gradient();

        // Blend color from red at 0% to yellow at 50% to green at 100%
        GradientColorKey[] colorKey = new GradientColorKey[3];
        colorKey[0].color = Color.red;
        colorKey[0].time = 0.0f;
        colorKey[1].color = Color.yellow;
        colorKey[1].time = 0.5f;
        colorKey[2].color = Color.green;
        colorKey[2].time = 1.0f;

        // Keep alpha opaque from 0% to 100%
        GradientAlphaKey[] alphaKey = new GradientAlphaKey[2];
        alphaKey[0].alpha = 1.0f;
        alphaKey[0].time = 0.0f;
        alphaKey[1].alpha = 1.0f;
        alphaKey[1].time = 1.0f;

        gradient.SetKeys(colorKey, alphaKey);
    }
    #endregion

    void CleanUp()
    {
        // Disabling first runs OnDisable, dropping the event handlers before the object is
        // destroyed.
        enabled = false;
        Destroy(gameObject);
    }
}
