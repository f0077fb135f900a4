/*
 * Shows one arena's deathmatch card from an ArenaConfiguration: glory progress, bet, net reward,
 * glory won and lost, an optional energy drop chance, and a lock state. Init must run before Unity
 * calls Start, since Start reads _config. UpdateCard reruns on gold and arena-glory events and
 * shows the start button, the buy button, or the lock with a hint. Starting a match deducts the
 * bet, saves, and opens the boosters window, whose callback builds the player plus five bots into
 * a BattleSPDeathMatch.
 */
using System;
using GGBoosters;
using GG_Audio;
using Game.Framework.Systems;
using DZ_RPG_Engine;
using UnityEngine;
using UnityEngine.UI;
using GameProgress;
using PrilaVo.AdvertisingManager;

public class DeathmatchCard : MonoBehaviour
{
    [SerializeField] private Text _arenaTitleText;
    [SerializeField] private Text _gloryText;
    [SerializeField] private Text _winGloryText;
    [SerializeField] private Text _loseGloryText;
    [SerializeField] private Text _betText;
    [SerializeField] private Text _rewardText;
    [SerializeField] private Button _startDmButton;
    [SerializeField] private Button _buyButton;
    [SerializeField] private Image _arenaImage;
    [SerializeField] private Image _lockArenaImage;
    [SerializeField] private Text _hintText;
    [SerializeField] private GameObject _lockAnimContainer;
    [SerializeField] private RectTransform line;
    [SerializeField] private RectTransform arenaEnergyDropPanel;
    [SerializeField] private Text arenaEnergyChanceDropText;
    private ArenaConfiguration _config;

    public void Init(ArenaConfiguration config)
    {
        _config = config;
        // Displays 5 more glory than AddGloryForWin, while Start stores the raw value in
        // DMSettings.
        _winGloryText.text = (config.AddGloryForWin + 5).ToString();
        _loseGloryText.text = config.RemoveGloryForLose.ToString();
        _betText.text = config.Bet.ToString();
        // Net reward, e.g. Reward 150 with Bet 50 shows 100.
        _rewardText.text = (config.Reward - config.Bet).ToString();
        _arenaImage.sprite = config.ArenaSprite;
        _lockArenaImage.sprite = config.ArenaLockSprite;

        // energyRewardChance is a fraction: 0.25 is shown as "25%", rounded to a whole percent.
        if (PlayerDataManager.IsTournamentAvailable() && config.energyRewardChance > 0)
        {
            arenaEnergyDropPanel.gameObject.SetActive(true);
            line.gameObject.SetActive(false);
            arenaEnergyChanceDropText.text = string.Format("{0:F0}%", config.energyRewardChance * 100);
        }
        else
        {           
            arenaEnergyDropPanel.gameObject.SetActive(false);
            line.gameObject.SetActive(true);
        }
        // Fills the card at once rather than waiting for the first gold event.
        UpdateCard(GameData.GetGameData().CurrentGold);
    }

    void Start()
    {
        _startDmButton.onClick.AddListener(StartDmButton_OnClick);
        _buyButton.onClick.AddListener(BuyButton_OnClick);
        _arenaTitleText.text = XLocalization.Get(_config.ArenaName);
        // Removed in OnDestroy, not OnDisable, so a disabled card still refreshes.
        GameData.OnGoldChanged += UpdateCard;
        GameData.OnArenaGloryChanged += OnArenaGloryChanged;
        _lockAnimContainer.SetActive(false);
    }

    /// <summary>
    /// The old and new values are ignored; UpdateCard reads glory again from GameData.
    /// </summary>
    private void OnArenaGloryChanged(int oldValue, int newValue)
    {
        UpdateCard(GameData.GetGameData().CurrentGold);      
    }

    private void OnDestroy()
    {
        GameData.OnGoldChanged -= UpdateCard;
        GameData.OnArenaGloryChanged -= OnArenaGloryChanged;
    }

    private void UpdateCard(int gold)
    {
        // Clamped for display only, e.g. glory 130 with max 100 shows "100/100".
        var glory = Mathf.Clamp(GameData.GetGameData().CurrentArenaGlory, 0, _config.MaxGloryProgress);
        _gloryText.text = string.Format("{0}/{1}", glory.ToString(), _config.MaxGloryProgress.ToString());
        _hintText.gameObject.SetActive(false);

        if (GameData.GetGameData().CurrentArenaGlory < _config.NeedGlory)
        {
            _startDmButton.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f, 0.75f);
            _startDmButton.GetComponentInChildren<Text>(true).color = new Color(0.75f, 0.75f, 0.75f, 0.75f);
        }

        // Too little gold for the bet swaps the start button for the buy button and shows a hint.
        if (GameData.GetGameData().CurrentGold < _config.Bet)
        {
            _startDmButton.gameObject.SetActive(false);
            _buyButton.gameObject.SetActive(true);
            _hintText.gameObject.SetActive(true);
            _hintText.text = XLocalization.Get("DMCardBuyButtonHint");
        }
        else
        {
            _startDmButton.gameObject.SetActive(true);
            _buyButton.gameObject.SetActive(false);
        }

        // Runs after the gold check and overrides it: a locked arena hides both buttons. The hint
        // fills $N$ with the missing glory, e.g. need 300 and have 220 gives 80.
        if (GameData.GetGameData().CurrentArenaGlory >= _config.NeedGlory)
        {
            _lockArenaImage.gameObject.SetActive(false);
        }
        else
        {
            _lockArenaImage.gameObject.SetActive(true);
            _buyButton.gameObject.SetActive(false);
            _startDmButton.gameObject.SetActive(false);
            _hintText.gameObject.SetActive(true);
            _hintText.text = XLocalization.Get("DMCardNotEnoughGloryHint").
                             Replace("$N$", (_config.NeedGlory - GameData.GetGameData().CurrentArenaGlory).ToString());
        }

        // Unlocked is set right after the coroutine starts, so later UpdateCard calls don't replay
        // the animation.
        if (GameData.GetGameData().CurrentArenaGlory >= _config.NeedGlory && !_config.Unlocked)
        {
            StartCoroutine(UnlockAnim());
            _config.Unlocked = true;
        }
    }

    /// <summary>
    /// Flashes the lock for 0.25 s, then scatters the chain pieces with random impulses of up to
    /// 100 and hides them after 5 s. Every child of _lockAnimContainer needs a Rigidbody2D.
    /// </summary>
    private System.Collections.IEnumerator UnlockAnim()
    {
        _lockArenaImage.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.25f);
        _lockArenaImage.gameObject.SetActive(false);
        _lockAnimContainer.SetActive(true);
        AudioEffectAsset.Inst.Play(AudioEffectsTypes.breakChain);

        foreach (Transform t in _lockAnimContainer.transform)
            t.GetComponent<Rigidbody2D>().AddForce(UnityEngine.Random.insideUnitSphere * 100, ForceMode2D.Impulse);

        yield return new WaitForSeconds(5f);
        _lockAnimContainer.SetActive(false);
    }

    /// <summary>
    /// Only records how much gold is missing in InAppsManager.difficitGold.
    /// </summary>
    private void BuyButton_OnClick()
    {
        CheckEnoughGold();
    }

    private void StartDmButton_OnClick()
    {
        // Clicks on a locked card do nothing.
        if (GameData.GetGameData().CurrentArenaGlory >= _config.NeedGlory)
        {
            DMSettings.LastArenaIndex = _config.ArenaId;
            DMSettings.SelectedArenaIndex = _config.ArenaId;
            // ArenaConfigurations is indexed by ArenaId, so ArenaId must be a valid index into it.
            // The bet is taken from gold and saved before the boosters window opens.
            DMSettings.CurrentBet = DMAsset.Instance.ArenaConfigurations[DMSettings.SelectedArenaIndex].Bet;
            GameData.GetGameData().CurrentGold -= DMAsset.Instance.ArenaConfigurations[DMSettings.SelectedArenaIndex].Bet;           
            GameData.GetGameData().Save();          
            BoostersWindow.ShowArenaWindow(() => StartA1(_config.ArenaId), null);
        }
    }

    /// <summary>
    /// ArenaBotGenerator fills the five bot slots. The battle receives the arena as ArenaId + 1.
    /// </summary>
    public void StartA1(int arenaId)
    {
        HumanCharacter[] bots = new HumanCharacter[5];
        bots = ArenaBotGenerator.GenerateAll(bots, arenaId);
        Start(_config, bots, arenaId + 1);
    }

    /// <summary>
    /// An overload with parameters, separate from Unity's parameterless Start.
    /// </summary>
    private void Start(ArenaConfiguration config, HumanCharacter[] bots, int arena)
    {
        System.Collections.Generic.List<HumanCharacter> humanCharacters = new System.Collections.Generic.List<HumanCharacter>();
        humanCharacters.Add(GameData.GetGameData().MainCharacter);
        humanCharacters.AddRange(bots);
        // The bet is passed with a multiplier of 1, unlike the multiplier-scaled reward in
        // DeathMatchSettings.
        var battle = new BattleGenerator.BattleSPDeathMatch(arena, new BattleGenerator.BattleResultHandler(config.Bet, 0, 1, 0, false), humanCharacters.ToArray());
        // Turns the arena number back into a zero-based index.
        DMSettings.LastArenaIndex = arena - 1;
        DMSettings.CurrentBet = config.Bet;
        DMSettings.CurrentGloryPenalty = config.RemoveGloryForLose;
        DMSettings.CurrentGloryReward = config.AddGloryForWin;
        BattleGenerator.StaticBattleGenerator.Start(battle);
    }

    /// <summary>
    /// Records the missing gold, e.g. bet 50 with 35 gold gives 15.
    /// </summary>
    private void CheckEnoughGold()
    {
        bool _haveGold = GameData.GetGameData().CurrentGold >= _config.Bet;
        if (_haveGold)
        {
            InAppsManager.difficitGold = 0;
        }
        else
        {
            InAppsManager.difficitGold = _config.Bet - GameData.GetGameData().CurrentGold;
        }
    }

    /// <summary>
    /// Clears the deficit so it doesn't outlive this card.
    /// </summary>
    private void OnDisable()
    {
        InAppsManager.difficitGold = 0;
    }
}
