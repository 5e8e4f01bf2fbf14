/*
 * In-game HUD singleton on FadeableGUI at layer 3 that switches between the normal in-game GUI and
 * a kill-cam GUI, stopping or restarting the ability widgets to match.
 */
using RalroRo.Attributes;
using UnityEngine;

[RalroRoSingleton(LoadFromPrefab = true, PrefabName = "GUI/Game/GameGUI")]
public class GameGUI : FadeableGUI<GameGUI>
{
	public GameObject KillCamGUI;

    protected override int Layer
    {
        get
        {
            return 3;
        }
    }

    /// <summary>
    /// Only runs hideAction; IsActive, group, Herps and backdrop are left as they are, so the
    /// static Hide does not fade this panel.
    /// </summary>
    protected override bool hide()
    {
        if (hideAction != null) hideAction();
        return true;
    }

    public override void HideGroup()
    {

        // Abilities are stopped before the group fade begins.
        IngameGUI.Instance.TarAbility.ForceStop();
        IngameGUI.Instance.SpecialAbility.ForceStop();
        base.HideGroup();


    }

    public void SetKillCamGUIEnabled(bool enabled)
    {

        // In-game GUI and kill-cam GUI are always set to opposite states.
        IngameGUI.Instance.SetActive(!enabled);
        KillCamGUI.SetActive(enabled);

        if (!enabled)
        {
            IngameGUI.Instance.TarAbility.ForceStart();
            IngameGUI.Instance.SpecialAbility.ForceStart();
        }
        else
        {
            IngameGUI.Instance.TarAbility.ForceStop();
            IngameGUI.Instance.SpecialAbility.ForceStop();

        }
    }
    public void ForceStopKillCam()
    {
        SetKillCamGUIEnabled(false);
        GameControl.ForceStopKillCam();

    }

    internal void ForceShow()
    {
        // Only acts during a group fade: cancels it and snaps alpha to 1.
        if(GroupFadeToken.IsRunning)
        {
            GroupFadeToken.Cancel();
            GroupFade(1);
        }
    }
}
