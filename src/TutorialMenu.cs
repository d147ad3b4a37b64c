/*
 * Press handlers for the tutorial's team-picking panel. A team button (TutorialSetTeam) stores its
 * index as the profile team and reveals PickTeamButton. The confirm button (TutorialChooseTeam)
 * swaps ChooseTeam for the EnterName popup, puts the saved team's icon on it and on every object
 * tagged TeamLogoSprite, and applies that team's jersey. Both find their panels by child name
 * under TutorialPanel, so renaming those children breaks these lookups.
 */
using UnityEngine;

    #region Choose Team stuff
    public class TutorialChooseTeam : MonoBehaviour
    {
        private void OnPress(bool isPressed)
        {
            if (isPressed == true)
            {
                GameObject tutorialPanel = GameObject.Find("TutorialPanel");
                tutorialPanel.transform.Find("ChooseTeam").gameObject.SetActive(false);
                GameObject enterNamePopup = tutorialPanel.transform.Find("EnterName").gameObject;
                
                // The icon comes from the CurrentTeam save key, while the jersey below uses
                // Game.profile.GetTeam().
                int currentTeam = SaveData.GetInt(PlayerProfile.eSaveDataKey.CurrentTeam.ToString());
                string icon = Customize.GetTeamIcon(currentTeam);
                
                enterNamePopup.transform.Find("TeamLogo").gameObject.GetComponent<UISprite>().spriteName = icon;
                enterNamePopup.SetActive(true);
                
                GameObject[] logos = GameObject.FindGameObjectsWithTag("TeamLogoSprite");
                if (logos.Length > 0)
                {
                    foreach (GameObject logo in logos)
                    {
                        logo.GetComponent<UISprite>().spriteName = icon;
                    }
                }
                PGNotifyJoinTeam.SendCurrentTeamToPG();
                
                // Make sure player portrait is visible during tutorial
                GameObject gameHUDUI = GameObject.Find("GAMEHUDUI");
                if (gameHUDUI  != null)
                {
                    gameHUDUI.transform.FindChild("Panel Player").gameObject.SetActive(true);
                }
                
                Customize.SwapJersey(Game.profile.GetTeam());
                Customize.UpdateTeamIcons();
            }
        }
    }

    public class TutorialSetTeam : MonoBehaviour
    {
        /// <summary>
        /// Team number this button passes to Game.profile.SetTeam when it is pressed.
        /// </summary>
        public int index = 0;

        public void Start()
        {
            Customize.LoadJerseys();
        }

        public void OnPress(bool isPressed)
        {
            if (isPressed == true)
            {
                Transform pickTeamButton = Tutorial.GetTutorialUI().transform.Find("ChooseTeam/PickTeamButton");
                
                pickTeamButton.gameObject.SetActive(true);
                Game.profile.SetTeam(index);
            }
        }
    }

    #endregion
