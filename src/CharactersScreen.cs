/*
 * Lets the player view, try on and buy head, torso and leg parts for a male or female character,
 * and switch its sex. Show rebuilds the model through SwitchSex, which then lists heads on the
 * part buttons; the Legs, Tors and Head methods refill the same buttons with another kind of part.
 * Picking a button previews the part on the model but saves it only if it is already owned. OnBuy
 * takes the price from the matching balance and grants access, or opens the shop when funds are
 * short. Swiping pages the button container across three pages, one tween at a time.
 */
using DarkTonic.MasterAudio;
using Game.Characters;
using UnityEngine;

public class CharactersScreen : BaseScreen
{
    /// <summary>
    /// Heads cost premium currency, torsos and legs the regular currency; OnSelectItem displays
    /// these numbers and OnBuy charges them.
    /// </summary>
    public const int HeadPrice = 100;
    public const int TorsPrice = 4000;
    public const int LegsPrice = 3000;
    /// <summary>
    /// Model built by BodyData.AttachCharacter under _bodyRoot; it is replaced only when the sex
    /// changes or when none exists yet.
    /// </summary>
    private CharacterBody _character;

    /// <summary>
    /// Page of the button container, 0 to 2, matching the three breadcrumb pages set in Awake.
    /// </summary>
    private int _currentPage;
    private bool IsMan;
    /// <summary>
    /// True while a page tween runs; further drags are ignored until it completes.
    /// </summary>
    private bool _isDragging;
    [SerializeField] private float _distance;
    [SerializeField] private float _dragThreshold = 1f;
    [SerializeField] private float _dragTime = 1f;
    [SerializeField] private UIBreadcrumbs _breadcrumbs;
    [SerializeField] private UIWidget _draggable;
    [SerializeField] private CharacterBodyButton[] _buttons;
    [SerializeField] private GameObject _container;
    [SerializeField] private GameObject _bodyRoot;
    [SerializeField] private GameObject butSex;
    [SerializeField] private GameObject butShop;
    [SerializeField] private UILabel _priceLabel;
    [SerializeField] private GameObject _priceMoney;
    [SerializeField] private GameObject _pricePrem;

    /// <summary>
    /// Sound group played on each page change; "[None]" is the default value.
    /// </summary>
    [SerializeField, SoundGroup] private string _swipeSound = "[None]";

    /// <summary>
    /// Last button clicked, which OnBuy acts on; null until the first click.
    /// </summary>
    private CharacterBodyButton selectedBody;

    public override void Show()
    {
        base.Show();
        SwitchSex(UserCharacter.IsMan);

        // The checks run in order and each one that opens a tooltip sets this flag, so at most one
        // tooltip opens per Show.
        bool showTutorial = false;
        if (!showTutorial && !TutorialSystem.IsCompleteTutorial(GameTutorial.YouCanChangeCharacterTypeHere))
        {
            TutorialTooltipWindow.Open(GameTutorial.YouCanChangeCharacterTypeHere,
                -440,
                252,
                TutorialTooltipWindow.CornerDirection.Bottom,
                false);
            showTutorial = true;
        }

        if (!showTutorial && !TutorialSystem.IsCompleteTutorial(GameTutorial.TapButtonToChangeSections))
        {
            TutorialTooltipWindow.Open(GameTutorial.TapButtonToChangeSections,
                266,
                18,
                TutorialTooltipWindow.CornerDirection.Top,
                false);
            showTutorial = true;
        }

        // This tooltip opens only when CompleteTutorial returns true, so it is marked done as soon
        // as it is shown.
        if (!showTutorial && !TutorialSystem.IsCompleteTutorial(GameTutorial.ClickToReplenishYourBalance) &&
            TutorialSystem.CompleteTutorial(GameTutorial.ClickToReplenishYourBalance))
        {
            TutorialTooltipWindow.Open(GameTutorial.ClickToReplenishYourBalance,
                606,
                -56,
                TutorialTooltipWindow.CornerDirection.Top,
                false);
            showTutorial = true;
        }

        if (!showTutorial && !TutorialSystem.IsCompleteTutorial(GameTutorial.SwipeLeftToSeeMoreImage))
        {
            TutorialTooltipWindow.Open(GameTutorial.SwipeLeftToSeeMoreImage,
                4,
                -18,
                TutorialTooltipWindow.CornerDirection.Bottom,
                false);
            showTutorial = true;
        }
    }

    private void SwitchSex(bool isMan)
    {
        // Changing sex resets every slot to its default part; changing sex, or the first visit,
        // rebuilds the character model; otherwise the existing model is reused.
        if (IsMan != isMan || _character == null)
        {
            IsMan = isMan;
            if (UserCharacter.IsMan != isMan)
            {
                UserCharacter.Head = "head_01";
                UserCharacter.Tors = "body_01";
                UserCharacter.Legs = "body_01";
            }
            UserCharacter.IsMan = isMan;

            if (_character != null)
            {
                Destroy(_character.gameObject);
            }

            _character = BodyData.AttachCharacter(_bodyRoot, IsMan);
        }

        // Runs on every call, so the model shows the saved parts and emotion even when it was
        // reused.
        _character.LoadUserCharacter();
        _character.PlayAnimation(UserCharacter.Emotion);

        // After a sex change the part buttons always return to the head list.
        ShowHead();
    }

    public void SwapSex()
    {
        SwitchSex(!UserCharacter.IsMan);
    }

    public void SetManCharacter()
    {
        SwitchSex(true);
    }

    public void SetGirlCharacter()
    {
        SwitchSex(false);
    }

    public void ShowLegs()
    {
        ShowBody(BodyType.Legs);
    }

    public void ShowTors()
    {
        ShowBody(BodyType.Tors);
    }

    public void ShowHead()
    {
        ShowBody(BodyType.Head);
    }

    private void ShowBody(BodyType type)
    {
        // Each part list starts on the first page, with the container moved back to its origin.
        _breadcrumbs.Page = 0;
        _currentPage = 0;
        _container.transform.localPosition = Vector3.zero;

        // Heads have their own name list; torsos and legs both draw from BodyData.Body.
        string[] bodyNames = type == BodyType.Head ? BodyData.Heads : BodyData.Body;
        // Only the first min(names, buttons) buttons are set here; any extra buttons are not
        // updated.
        for (int i = 0; i < Mathf.Min(bodyNames.Length, _buttons.Length); i++)
        {
            _buttons[i].SetBody(type, IsMan, bodyNames[i]);
        }

        // The sex button shows and the buy button hides until an unowned part is picked.
        butSex.SetActive(true);
        butShop.SetActive(false);
    }

    public void ProcessChangeSectionsBonusExecute()
    {
        if (!TutorialSystem.IsCompleteTutorial(GameTutorial.TapButtonToChangeSections))
        {
            TutorialSystem.CompleteTutorial(GameTutorial.TapButtonToChangeSections);
        }
    }

    protected void Awake()
    {
        // Three pages, which matches the 0 to 2 clamp in ProcessDrag.
        _breadcrumbs.PagesCount = 3;
    }

    private void Start()
    {
        // Drags on the background and drags on each button all go to the same page logic.
        UIEventListener.Get(_draggable.gameObject).onDrag += DragHandler;

        foreach (CharacterBodyButton button in _buttons)
        {
            UIEventListener.Get(button.gameObject).onClick += OnSelectItem;
            UIEventListener.Get(button.gameObject).onDrag += DragHandler;
        }

        // The event is static, so the handler is removed in OnDestroy and a destroyed screen is
        // not called.
        UserCharacter.OnChangeEmotion += UserCharacter_OnChangeEmotion;
    }

    private void OnDestroy()
    {
        UserCharacter.OnChangeEmotion -= UserCharacter_OnChangeEmotion;
    }

    private void UserCharacter_OnChangeEmotion()
    {
        if (_character != null)
        {
            _character.PlayAnimation(UserCharacter.Emotion);
        }
    }

    private void ProcessDrag(Vector2 delta)
    {
        if (_isDragging)
        {
            return;
        }

        // Only the horizontal part of the drag counts, and it must exceed _dragThreshold.
        if (Mathf.Abs(delta.x) > _dragThreshold)
        {
            int prevPage = _currentPage;
            // A positive delta.x (drag right) goes back a page and a negative one goes forward.
            // For example, page 1 with delta.x = -5 and threshold 1 gives page 2; a further swipe
            // left stays at 2 and returns without a tween.
            _currentPage = Mathf.Clamp(_currentPage - (int) Mathf.Sign(delta.x), 0, 2);
            if (prevPage == _currentPage)
                return;

            _isDragging = true;
            if (_breadcrumbs != null)
            {
                _breadcrumbs.Page = _currentPage;
            }

            // The container slides left by page × _distance, so page 2 sits at -2 × _distance on
            // x; the dragging flag clears when the tween completes.
            LeanTween.moveLocal(_container, Vector3.left * (_currentPage * _distance), _dragTime).setOnComplete(() =>
            {
                _isDragging = false;
            });

            MasterAudio.PlaySound(_swipeSound);

            if (!TutorialSystem.IsCompleteTutorial(GameTutorial.SwipeLeftToSeeMoreImage))
            {
                TutorialSystem.CompleteTutorial(GameTutorial.SwipeLeftToSeeMoreImage);
            }
        }
    }

    protected void OnEnable()
    {
        // Page and drag state start fresh each time the screen is enabled.
        _currentPage = 0;
        _isDragging = false;
    }

    private void DragHandler(GameObject go, Vector2 delta)
    {
        ProcessDrag(delta);
    }

    private void OnSelectItem(GameObject go)
    {
        var btn = go.GetComponent<CharacterBodyButton>();
        selectedBody = btn;

        // Ownership decides whether the pick is saved and whether the sex button or the buy button
        // is shown.
        bool isAccessButton = selectedBody.IsAccess();

        switch (btn.Type)
        {
            case BodyType.Legs:
                if (isAccessButton)
                {
                    UserCharacter.Legs = btn.BodyName;
                }
                _priceLabel.text = LegsPrice.ToString();
                // The part is loaded on the model even when it is not owned, as a preview, while
                // UserCharacter keeps only owned parts.
                _character.LoadLegs(btn.BodyName);
                _priceMoney.SetActive(true);
                _pricePrem.SetActive(false);
                break;
            case BodyType.Head:
                if (isAccessButton)
                {
                    UserCharacter.Head = btn.BodyName;
                }
                _priceLabel.text = HeadPrice.ToString();
                _character.LoadHead(btn.BodyName);
                _priceMoney.SetActive(false);
                _pricePrem.SetActive(true);
                break;
            case BodyType.Tors:
                if (isAccessButton)
                {
                    UserCharacter.Tors = btn.BodyName;
                }
                _priceLabel.text = TorsPrice.ToString();
                _character.LoadTors(btn.BodyName);
                _priceMoney.SetActive(true);
                _pricePrem.SetActive(false);
                break;
        }

        butSex.SetActive(isAccessButton);
        // The buy button is always the opposite of the sex button.
        butShop.SetActive(!butSex.activeSelf);

        if (!isAccessButton && !TutorialSystem.IsCompleteTutorial(GameTutorial.TapButtonToBuyNewImage) &&
            TutorialSystem.CompleteTutorial(GameTutorial.TapButtonToBuyNewImage))
        {
            TutorialTooltipWindow.Open(GameTutorial.TapButtonToBuyNewImage,
                -440,
                252,
                TutorialTooltipWindow.CornerDirection.Bottom,
                false);
        }
    }

    public void ChangeCharacterTypeBonusExecute()
    {
        if (!TutorialSystem.IsCompleteTutorial(GameTutorial.YouCanChangeCharacterTypeHere))
        {
            TutorialSystem.CompleteTutorial(GameTutorial.YouCanChangeCharacterTypeHere);
        }
    }

    public void OnBuy()
    {
        if (selectedBody == null)
        {
            return;
        }

        // An already owned part needs no purchase; only the buttons are reset.
        if (selectedBody.IsAccess())
        {
            butSex.SetActive(true);
            butShop.SetActive(false);
            return;
        }

        switch (selectedBody.Type)
        {
            case BodyType.Legs:
                // A balance below the price opens the shop instead.
                if (User.Money.value < LegsPrice)
                {
                    ShowShopMoneyPage(isPrem: false);
                    return;
                }
                // Legs and torsos are paid in regular currency; for example, 5000 money minus 3000
                // for legs leaves 2000.
                User.Money.value -= LegsPrice;
                UserCharacter.Legs = selectedBody.BodyName;
                selectedBody.GrantAccess();
                break;
            case BodyType.Head:
                if (User.PremMoney.value < HeadPrice)
                {
                    ShowShopMoneyPage(isPrem: true);
                    return;
                }
                // Heads are paid from the premium balance.
                User.PremMoney.value -= HeadPrice;
                UserCharacter.Head = selectedBody.BodyName;
                selectedBody.GrantAccess();
                break;
            case BodyType.Tors:
                if (User.Money.value < TorsPrice)
                {
                    ShowShopMoneyPage(isPrem: false);
                    return;
                }
                User.Money.value -= TorsPrice;
                UserCharacter.Tors = selectedBody.BodyName;
                selectedBody.GrantAccess();
                break;
        }

        butSex.SetActive(true);
        butShop.SetActive(false);

        // A completed purchase also completes the ChangeTheImage puzzle once; the bonus window
        // appears only when CompletePuzzle returns true.
        PuzzleModel puzzleModel = PuzzlesSystem.GetPuzzleModel(GamePuzzle.ChangeTheImage);
        if (!puzzleModel.Complete)
        {
            if (PuzzlesSystem.CompletePuzzle(GamePuzzle.ChangeTheImage))
            {
                UIPuzzleBonus.ShowBonusWindow();
            }
        }
    }

    private void ShowShopMoneyPage(bool isPrem)
    {
        // Opens the shop on the page for the currency that was short.
        ShopScreen shopScreen = UI.ShowScreen("Shop") as ShopScreen;
        if (isPrem)
        {
            shopScreen.ShowPremPage();
        }
        else
        {
            shopScreen.ShowMoneyPage();
        }
    }
}
