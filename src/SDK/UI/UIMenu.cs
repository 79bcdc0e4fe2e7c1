/*
 * A tab menu that shows one panel for the selected toggle. UpdatePanel is installed as the group's
 * toggle handler, and the caller's handler is chained after it. Delegates run in the order they
 * were added, so the matching panel is already active when the caller is notified. Awake applies
 * the group's current index once.
 */
using System;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    public class UIMenu : AutoInjectUI
    {
        public UIToggleGroup ToggleGroup;
        public GameObject[] Panels;

        private void Awake()
        {
            ToggleGroup.OnToggleDelegate = UpdatePanel;
            // Passes null as the GameObject because UpdatePanel uses only the index.
            UpdatePanel(null, ToggleGroup.ToggleIndex);
        }

        public void Init(string[] toggleNames, UIToggleGroup.ToggleDelegate toggleDelegate, int toggleIndex = 0, Func<int, bool> clickPreFunc = null)
        {
            // Plain assignment first clears any handlers from an earlier Init, so they do not pile
            // up.
            ToggleGroup.OnToggleDelegate = UpdatePanel;
            ToggleGroup.OnToggleDelegate += toggleDelegate;
            ToggleGroup.Init(toggleNames, clickPreFunc, toggleIndex);
        }

        public void Init(int toggleCount, UIToggleGroup.ToggleDelegate toggleDelegate, int toggleIndex = 0, Func<int, bool> clickPreFunc = null)
        {
            ToggleGroup.OnToggleDelegate = UpdatePanel;
            ToggleGroup.OnToggleDelegate += toggleDelegate;
            ToggleGroup.Init(clickPreFunc, toggleIndex, toggleCount);
        }

        void UpdatePanel(GameObject go, int index)
        {
            // Leaves panel visibility unchanged when there are zero or one panels, or when the
            // index is out of range, such as the group's starting -1.
            if (Panels == null || Panels.Length <= 1 || index < 0 || index >= Panels.Length)
            {
                return;
            }

            for (int i = 0; i < Panels.Length; i++)
            {
                if (null == Panels[i])
                {
                    continue;
                }
                Panels[i].SetActiveSilent(false);
            }
            Panels[index].SetActiveSilent(true);
        }
    }
}
