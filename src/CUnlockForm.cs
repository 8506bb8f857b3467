/*
 * Drives the form shown when the player reaches the end of the unlocked levels. Init picks one of
 * three views, depending on whether another update pack can be unlocked. It then enables the form,
 * and OnEnable shows the back or play button to match the active view. An unlock is paid for with
 * coins, or reached through the Facebook friends screen. OnUnlockDone records it, refreshes the
 * level grid and switches to the done view. The form closes through OnPlayNow or OnBack, which
 * tell the game screen whether to start playing.
 */
using UnityEngine;

public class CUnlockForm : CInteractionBase
{
    public GameObject _UnavailableView;
    public FUILabel _PuzzlesLeft;

    public GameObject _AvailableView;
    public GameObject _Buttons;
    public TextMesh _NewCount;

    public GameObject _DoneView;

    public FUIButton _BackButton;
    public FUIButton _PlayNowButton;

    public void OnResize()
    {
        // Moves both views to fixed heights when the transition value is under 840; above that,
        // the positions from the scene are kept.
        if (_GameLogic._GameScreenTransition < 840)
        {
            _AvailableView.transform.localPosition = _AvailableView.transform.localPosition.WithY(37);
            _Buttons.transform.localPosition = _Buttons.transform.localPosition.WithY(85);
        }
    }

    public void Init()
    {
        // All views are hidden first, so that exactly one of them is active when OnEnable runs.
        _AvailableView.SetActive(false);
        _UnavailableView.SetActive(false);
        _DoneView.SetActive(false);
        _PlayNowButton.gameObject.SetActive(false);

        // An unlock is possible only when the last level is finished and fewer packs are unlocked
        // than exist; for example, 3 packs with 2 unlocked shows the available view.
        if (_GameLogic._Player._FinishedLastLevel && _GameLogic._GameScreen._LevelData._UpdatePacks.Length > _GameLogic._Player._UpdatePacksUnlocked)
            ShowAvailable();
        else if (_GameLogic._Player._FinishedLastLevel)
        {
            // Once every pack is unlocked, finishing the last level also opens the device email
            // composer before the unavailable view is shown.
            EtceteraAndroid.showEmailComposer("support@puzzles.example",
                    "Finished all the Levels! Inform me when you update the game with more levels.", string.Empty,
                    true);
            ShowUnavailable();
        }

        else
        {
            ShowUnavailable();
        }
        // Enabling comes after the view is chosen, because OnEnable decides which button to show
        // from the view that is active.
        gameObject.SetActive(true);
    }

    void OnEnable()
    {
        if (_AvailableView.activeSelf)
            _BackButton.gameObject.SetActive(true);
        else if (_UnavailableView.activeSelf)
            _BackButton.gameObject.SetActive(true);
        else if (_DoneView.activeSelf)
            _PlayNowButton.gameObject.SetActive(true);
    }

    void OnDisable()
    {
        _BackButton.gameObject.SetActive(false);
        _PlayNowButton.gameObject.SetActive(false);
    }

    private void ShowAvailable()
    {
        _AvailableView.SetActive(true);

        int[] updatePacks = _GameLogic._GameScreen._LevelData._UpdatePacks;
        // Packs are read from the end of the array: with packs {10, 12, 15}, zero unlocked shows
        // 15 and one unlocked shows 12.
        _NewCount.text = updatePacks[updatePacks.Length - 1 - _GameLogic._Player._UpdatePacksUnlocked].ToString();
    }

    private void ShowUnavailable()
    {
        _UnavailableView.SetActive(true);

        // The +1 counts the current level; for example, 100 levels at progress 40 shows 61 puzzles
        // left.
        string leftCount = string.Format("You have {0} puzzles left.", _GameLogic._GameScreen._LevelData._LevelCount - _GameLogic._Player._Progress +1);
        _PuzzlesLeft.SetText(leftCount);
    }

    public void OnUnlockForCoins()
    {
        CAudioManager.PlayMenuClick();
        // The unlock costs 80 coins; the check happens here because DecrementCoins itself never
        // checks the balance.
        if (_GameLogic._Player._Coins >= 80)
        {
            DecrementCoins(80);

            OnUnlockDone();
        }
        else
        {
            // The handler unsubscribes itself in onDialogResult, so each dialog gets a single
            // response.
            _GameLogic._Etcetera.AlertButtonClickedEvent += onDialogResult;
            _GameLogic._Etcetera.ShowDialog("Not enough coins",
                                            "You don't have enough coins to get this one. Go get some!", "Cancel",
                                            "Go to store");
        }
    }

    private void onDialogResult(string result)
    {
        _GameLogic._Etcetera.AlertButtonClickedEvent -= onDialogResult;
        // The result is compared with the button's label text, so it must match the string passed
        // to ShowDialog exactly.
        if (result.Equals("Go to store"))
        {
            // The move to the shop takes two steps: it folds out to the menu first, and the shop
            // folds in only when that animation completes. OnMenuTransition removes its own
            // handler.
            _GameLogic._FoldAnimator._OnCompleted += OnMenuTransition;
            _GameLogic.FoldOutVertical(_GameLogic._MenuScreen);
        }
    }

    private void OnMenuTransition()
    {
        _GameLogic._FoldAnimator._OnCompleted -= OnMenuTransition;
        _GameLogic.FoldInHorizontal(_GameLogic._ShopScreen, false);
    }

    public void OnUnlockForInvites()
    {
        CAudioManager.PlayMenuClick();
        if (_GameLogic._Player._FacebookActive && _GameLogic._Facebook.IsLoggedIn)
        {
            _GameLogic.FoldOutVertical(_GameLogic._FriendsUnlockScreen);
        }
        else
        {
            // The login handler removes itself in OnUnlockFBLogin whether or not the login
            // succeeded, so a failed attempt leaves no stale subscription.
            _GameLogic._Facebook.LoginEvent += OnUnlockFBLogin;
            _GameLogic._Facebook.Login();
        }
    }

    private void OnUnlockFBLogin(bool loggedIn)
    {
        if (loggedIn)
        {
            _GameLogic._Player._FacebookActive = true;
            _GameLogic.FoldOutVertical(_GameLogic._FriendsUnlockScreen);
        }

        _GameLogic._Facebook.LoginEvent -= OnUnlockFBLogin;
    }

    public void OnUnlockDone()
    {
        // Clearing _FinishedLastLevel means the next Init shows the unavailable view until the new
        // levels are finished.
        _GameLogic._Player._UpdatePacksUnlocked++;
        _GameLogic._Player._FinishedLastLevel = false;
        _GameLogic.SavePlayer();

        // The thumbnail grid is rebuilt so that the newly unlocked levels show up at once.
        _GameLogic._ThumbsScreen.FillGrid(_GameLogic._GameScreen._LevelData);

        _AvailableView.SetActive(false);
        _BackButton.gameObject.SetActive(false);

        _DoneView.SetActive(true);
        _PlayNowButton.gameObject.SetActive(true);

		_GameLogic._PlayGameService.UnlockAchievement (CPlayGameService.Achievements.HungryForPuzzles);
    }

    public void OnPlayNow()
    {
        CAudioManager.PlayMenuClick();
        gameObject.SetActive(false);
        // The flag tells the game screen whether the player chose to play now (true) or to go back
        // (false).
        _GameLogic._GameScreen.OnUnlockFormClose(true);
    }

    public void OnBack()
    {
        CAudioManager.PlayMenuClick();
        gameObject.SetActive(false);
        _GameLogic._GameScreen.OnUnlockFormClose(false);
    }

    /// <summary>
    /// Can drive the balance negative if a caller skips the balance check. The coin display is
    /// refreshed even when saving is skipped.
    /// </summary>
    public void DecrementCoins(int amount, bool savePlayer = true)
    {
        _GameLogic._Player._Coins -= amount;
        if (savePlayer)
            _GameLogic.SavePlayer();

        _GameLogic._GameScreen.UpdateCoins();
    }

    public void SetColorScheme(CColorScheme scheme)
    {
        // Only the back button follows the scheme; the other buttons keep their own colors.
        _BackButton._NormalColor = scheme._Primary;
        _BackButton._PressColor = scheme._PressDown;
        _BackButton.UpdateState();
    }
}
