/*
 * Extends a rate-my-app plugin component so that each review prompt choice is reported to
 * analytics. Each report is tagged with the placement last set by a caller, or the active scene
 * name when none is set. Awake publishes the most recently awakened instance as the static
 * instance. MasTarde, Valorar and MostrarAhora give public entry points to the protected handlers
 * and to the immediate prompt.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using UnityEngine.SceneManagement;

public class PRINOTRARateMyAppWrapper : RateMyApp {

	public static PRINOTRARateMyAppWrapper instance;
	/// <summary>
	/// Stays set until overwritten, so later prompts reuse an old placement unless callers reset
	/// it.
	/// </summary>
	private string placement;
	protected override void Awake () {
		instance = this;
		base.Awake ();
	}


    public void SetPlacement(string placement)
    {
        this.placement = placement;

    }

    protected override void OnPressingRemingMeLater()
    {
        base.OnPressingRemingMeLater();

        if (!string.IsNullOrEmpty(placement))
        {
            AnalyticsPRINOTRA.Show_Screen_Review(placement, "RemingMeLater");
        }
        else
        {
            AnalyticsPRINOTRA.Show_Screen_Review(SceneManager.GetActiveScene().name, "RemingMeLater");
        }
    }

    protected override void OnPressingRateMyApp()
    {
        base.OnPressingRateMyApp();
        if (!string.IsNullOrEmpty(placement))
        {
            AnalyticsPRINOTRA.Show_Screen_Review(placement, "RateMyApp");
        }
        else
        {
            AnalyticsPRINOTRA.Show_Screen_Review(SceneManager.GetActiveScene().name, "RateMyApp");
        }
    }

    /// <summary>
    /// Skips the base handler and records the opt-out through RateNuevo instead.
    /// </summary>
    protected override void OnPressingDontShow()
    {
        RateNuevo.instance.NoMostrarMas();
        if (!string.IsNullOrEmpty(placement))
            AnalyticsPRINOTRA.Show_Screen_Review(placement, "DontShow");
        else
            AnalyticsPRINOTRA.Show_Screen_Review(SceneManager.GetActiveScene().name, "DontShow");
    }

    public void MasTarde()
    {
        OnPressingRemingMeLater();
    }
    public void Valorar()
    {
        OnPressingRateMyApp();
    }
    /// <summary>
    /// Declared with new, so calls through a RateMyApp reference still run the base method; only
    /// calls through this type open UIOverlayManager.ValoraApp.
    /// </summary>
    public new void AskForReview()
    {
        UIOverlayManager.ValoraApp();
    }
    public void MostrarAhora()
    {
        AskForReviewNow();
    }
}
