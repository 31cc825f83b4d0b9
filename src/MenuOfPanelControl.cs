/*
 * Keeps a back-stack of UI panels. Bringing a panel in shows it over a transparent backing panel
 * and pushes it unless it is already on top. Dismissing the current panel pops its newest entry
 * and brings back the new top. Each show or hide of the transparent panel is announced by message.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuOfPanelControl : MonoBehaviour
{
    public UIPanel transparentPanel;
    public UIPanel currentPanel;
    public List<UIPanel> paths;

    public void DismissCurrentPanel()
    {
        if (currentPanel != null)
        {
            DismissTransparentPanel();
            currentPanel.Dismiss();
            // The newest entry for this panel is removed; the check keeps RemoveAt from a missing index.
            if (paths.Contains(currentPanel))
                paths.RemoveAt(paths.LastIndexOf(currentPanel));
            // currentPanel is cleared before the previous top is shown again, because
            // BringInCurrentPanel skips a panel equal to currentPanel.
            currentPanel = null;

            if (paths.Count > 0)
                BringInCurrentPanel(paths[paths.Count - 1]);
            // CancelInvoke stops any Invoke calls still pending on this component.
            CancelInvoke();
        }
    }

    /// <summary>
    /// Hides the current panel but leaves paths as it is, so the dismissed panel stays on the
    /// stack.
    /// </summary>
    public void DismissCurrentPanelAndRecordPath()
    {
        if (currentPanel != null)
        {
            DismissTransparentPanel();
            currentPanel.Dismiss();
            currentPanel = null;
        }
    }

    public void BringInCurrentPanel(UIPanel panel)
    {
        if (panel != currentPanel)
        {
            currentPanel = panel;
            BringInTransparentPanel();
            currentPanel.BringIn();
            // A panel that is already the top entry is not pushed twice. For example, after
            // DismissCurrentPanelAndRecordPath on B with paths A,B, bringing B in again leaves
            // paths as A,B.
            if (paths.Count > 0)
            {
                if (currentPanel != paths[paths.Count - 1])
                    paths.Add(currentPanel);
            }
            else
            {
                paths.Add(currentPanel);
            }
        }
    }

    /// <summary>
    /// Same stack bookkeeping as BringInCurrentPanel, but the panel is shown with BringInBack.
    /// </summary>
    public void BringInBackCurrentPanel(UIPanel panel)
    {
        if (panel != currentPanel)
        {
            currentPanel = panel;
            BringInTransparentPanel();
            currentPanel.BringInBack();
            if (paths.Count > 0)
            {
                if (currentPanel != paths[paths.Count - 1])
                    paths.Add(currentPanel);
            }
            else
            {
                paths.Add(currentPanel);
            }
        }
    }

    public void BringInTransparentPanel()
    {
        if (transparentPanel != null)
        {
            Messenger<UIPanel>.Broadcast("TransparentPanelBringIn", transparentPanel);
            transparentPanel.BringIn();
        }
    }

    public void DismissTransparentPanel()
    {
        if (transparentPanel != null)
        {
            Messenger<UIPanel>.Broadcast("TransparentPanelDismiss", transparentPanel);
            transparentPanel.Dismiss();
        }
    }
}
