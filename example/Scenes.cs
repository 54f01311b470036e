// The scenes and prefabs that the Unity editor would have saved: "home", "play", "SceneLoader",
// "LobbyListener" and "Coin", built in code with just the objects, references and scene data that
// the scripts read, each button wired to the method its scene would call. No game logic lives here.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each builder creates objects and assigns the public fields that the scripts read. Objects made
/// inactive stand for panels that buttons, via Switch, or scripts show later.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These three arrays are parallel, indexed by seat 0 to 3: seat 1 is Yellow starting on square
    /// 26, and seat 2 is Blue on 13. The seat order is not the order of the PawnColor values.
    /// </summary>
    static readonly string[] seatNames = { "Red", "Yellow", "Blue", "Green" };
    static readonly PawnColor[] seatColors = { PawnColor.RED, PawnColor.YELLOW, PawnColor.BLUE, PawnColor.GREEN };
    static readonly int[] startSquares = { 0, 26, 13, 39 };

    public static void Register()
    {
        Host.RegisterScene("home", BuildHome);
        Host.RegisterScene("play", BuildPlay);
        Host.RegisterPrefab("SceneLoader", BuildSceneLoader);
        Host.RegisterPrefab("LobbyListener", BuildLobbyListener);
        // The Coin prefab is nothing but an object carrying a Coin component.
        Host.RegisterPrefab("Coin", () => Make("Coin").AddComponent<Coin>().gameObject);
    }

    /// <summary>
    /// A null parent leaves the object at the scene root. Components are added only after
    /// SetActive, so on an inactive object their Awake and OnEnable wait until it is shown. The
    /// Wheel's spin, for example, starts only when Daily activates it.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        Text label = Make(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// UnityEvent listeners run in the order they were added, so the click sound plays before the
    /// button's action on every button built here.
    /// </summary>
    static Button Click(GameObject go, UnityAction click)
    {
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(go.AddComponent<ButtonSound>().OnClick);
        button.onClick.AddListener(click);
        return button;
    }

    static Button Btn(string name, GameObject parent, UnityAction click, bool active = true)
    {
        return Click(Make(name, parent, active), click);
    }

    static void Switch(GameObject from, GameObject to)
    {
        from.SetActive(false);
        to.SetActive(true);
    }

    /// <summary>
    /// This pairs a menu with the menu it leads back to. Colors and Names lead to LocalGames, for
    /// example.
    /// </summary>
    static void Back(GameObject menu, GameObject target)
    {
        menu.AddComponent<BackScript>().targetMenu = target;
    }

    /// <summary>
    /// One mono channel at 44100 Hz, not streamed: Clip(1.5f) asks for 66150 samples.
    /// </summary>
    static AudioClip Clip(float seconds)
    {
        return AudioClip.Create("silence", (int)(seconds * 44100), 1, 44100, false);
    }

    /// <summary>
    /// The sprite carries only a name, which Details prints in angle brackets.
    /// </summary>
    static Sprite Picture(string name)
    {
        return new Sprite { name = name };
    }

    static void BuildHome()
    {
        GameObject audio = Make("AudioManager");
        AudioManager sounds = audio.AddComponent<AudioManager>();
        // Every public AudioSource field of AudioManager gets its own child object, named after
        // the field, holding a one-second clip. A new AudioSource field needs no change here.
        foreach (var field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
        {
            AudioSource source = Make(field.Name, audio).AddComponent<AudioSource>();
            source.clip = Clip(1);
            field.SetValue(sounds, source);
        }
        Make("AdsManager").AddComponent<AdsManager>();

        GameObject top = Make("TopBar");
        CoinsDisplay coins = Make("Coins", top).AddComponent<CoinsDisplay>();
        coins.coinsLabel = Label("Label", coins.gameObject);
        ProfilePhoto profile = Make("Profile", top).AddComponent<ProfilePhoto>();
        profile.profilePhoto = Make("Photo", profile.gameObject).AddComponent<RawImage>();
        profile.rankLabel = Label("Rank", profile.gameObject);
        profile.nameLabel = Label("Name", profile.gameObject);
        // The shower loads by the same name that Register gives the Coin prefab.
        Make("CoinShower", top).AddComponent<ScreenCoinShower>().coinsPrefab = Resources.Load<GameObject>("Coin");

        GameObject menu = Make("Menu");
        MainMenu main = menu.AddComponent<MainMenu>();
        // Settings is an active root object: OpenSettings shows it and Close hides it again.
        GameObject settings = main.settings = Make("Settings");
        Btn("SignIn", settings, main.SignIn);
        Btn("SignOut", settings, () => MultiplayerController.Instance.SignOut());
        Btn("Close", settings, () => settings.SetActive(false));
        // The quit dialog starts hidden. The menu's Quit button switches to it, No switches back,
        // and the menu's BackScript targets it.
        GameObject quit = Make("QuitDialog", null, false);
        quit.AddComponent<QuitAd>();
        Back(menu, quit);
        Btn("Yes", quit, main.Quit);
        Btn("No", quit, () => Switch(quit, menu));

        // The whole Hourly object is the button. Its Timer, like Daily's Timer and Wheel, starts
        // hidden, and the wheel gets a reference back to its Daily.
        Hourly hourly = Make("Hourly", menu).AddComponent<Hourly>();
        Click(hourly.gameObject, hourly.Collect);
        hourly.timer = Make("Timer", hourly.gameObject, false);
        hourly.textLabel = Label("Label", hourly.timer);
        Daily daily = Make("Daily", menu).AddComponent<Daily>();
        daily.freeCoins = Btn("FreeCoins", daily.gameObject, daily.Collect).gameObject;
        daily.timer = Make("Timer", daily.gameObject, false);
        daily.textLabel = Label("Label", daily.timer);
        daily.spinnerWheel = Make("Wheel", daily.gameObject, false);
        daily.spinnerWheel.AddComponent<SpinnerWheel>().daily = daily;

        // Five panels are built hidden at the root. The Back calls send Colors and Names to
        // LocalGames, and LocalGames, Online and Stake to the menu.
        GameObject local = Make("LocalGames", null, false);
        GameObject colors = Make("Colors", null, false);
        GameObject names = Make("Names", null, false);
        GameObject online = Make("Online", null, false);
        GameObject stake = Make("Stake", null, false);
        Back(local, menu);
        Back(colors, local);
        Back(names, local);
        Back(online, menu);
        Back(stake, menu);
        foreach (string name in new[] { "Local", "Online" })
        {
            // A foreach variable is fresh on each iteration, so each lambda keeps its own name:
            // Local opens LocalGames and Online opens Online.
            Button button = Btn(name, menu, () => Switch(menu, name == "Local" ? local : online));
            button.gameObject.AddComponent<Animator>();
            button.gameObject.AddComponent<ButtonAnimations>();
        }
        Btn("OpenSettings", menu, () => settings.SetActive(true));
        Btn("Share", menu, main.Share);
        Btn("MoreGames", menu, main.MoreGames);
        StoreItem store = Make("Store", menu).AddComponent<StoreItem>();
        store.packageName = "com.example.ludo";
        Click(store.gameObject, store.Open);
        store.gameObject.AddComponent<AudioSource>().clip = Clip(1.5f);
        store.gameObject.AddComponent<BannerAd>().images = new[] { Picture("banner1"), Picture("banner2"), Picture("banner3") };
        Btn("Quit", menu, () => Switch(menu, quit));
        Temp piece = Make("HoppingPiece", menu).AddComponent<Temp>();
        // HoppingPiece gets four waypoint objects, Stop1 to Stop4, under the menu at these
        // positions in this order.
        Vector3[] stops = { new Vector3(2, 0, 0), Vector3.zero, new Vector3(0, 2, 0), new Vector3(2, 2, 0) };
        piece.waypoints = new Transform[stops.Length];
        for (int i = 0; i < stops.Length; i++)
        {
            piece.waypoints[i] = Make("Stop" + (i + 1), menu).transform;
            piece.waypoints[i].position = stops[i];
        }

        PlayerNames form = names.AddComponent<PlayerNames>();
        InputField[] fields = new InputField[4];
        for (int i = 0; i < 4; i++)
        {
            fields[i] = Make("Name" + (i + 1), names).AddComponent<InputField>();
        }
        form.inputField1 = fields[0];
        form.inputField2 = fields[1];
        form.inputField3 = fields[2];
        form.inputField4 = fields[3];
        form.errorText = Label("Error", names, "Each name needs at least 3 letters", false).gameObject;
        Btn("Start", names, form.StartGame);

        LocalGames games = local.AddComponent<LocalGames>();
        games.errorText = Label("Error", local, "Not enough coins", false).gameObject;
        // Each player-count button sets both optional fields explicitly, so an earlier choice
        // never leaks. 2 hides Name3 and Name4, 3 hides only Name4, 4 shows all four.
        UnityAction ShowNames(int count)
        {
            return () =>
            {
                fields[2].gameObject.SetActive(count > 2);
                fields[3].gameObject.SetActive(count > 3);
                Switch(local, names);
            };
        }
        games.btn_2players = Btn("TwoPlayers", local, ShowNames(2));
        games.btn_3players = Btn("ThreePlayers", local, ShowNames(3));
        games.btn_4players = Btn("FourPlayers", local, ShowNames(4));
        games.btn_computer = Btn("Computer", local, () =>
        {
            // VsComputer runs before the switch, while LocalGames is still active.
            games.VsComputer();
            Switch(local, colors);
        });

        SelectColor select = colors.AddComponent<SelectColor>();
        foreach (PawnColor color in seatColors)
        {
            Btn(color.ToString(), colors, () =>
            {
                // SetColor receives the enum value, not the seat index: the Yellow button, second
                // in seat order, passes 2 because YELLOW is third in PawnColor.
                select.SetColor((int)color);
                Switch(colors, stake);
            });
        }

        BidAmount bid = stake.AddComponent<BidAmount>();
        bid.bidAmounts = new[] { 100, 250, 500, 1000 };
        bid.amountLabel = Label("Amount", stake);
        bid.btnMinus = Btn("Minus", stake, bid.DecreaseAmount).gameObject;
        bid.btnPlus = Btn("Plus", stake, bid.IncreaseAmount).gameObject;
        bid.btnOK = Btn("OK", stake, bid.Continue);
        bid.btnAllIn = Btn("AllIn", stake, bid.AllIn);
        bid.errorLabel = Label("Error", stake, "Not enough coins", false).gameObject;
        // SetNumberOfPlayers is called before OnlineGame, and the stake panel is shown after both.
        foreach (int seats in new[] { 2, 4 })
        {
            Btn(seats == 2 ? "TwoPlayers" : "FourPlayers", online, () =>
            {
                bid.SetNumberOfPlayers(seats);
                bid.OnlineGame();
                Switch(online, stake);
            });
        }
    }

    static void BuildPlay()
    {
        // One 96-by-96 texture named "blank" serves as the photo for every computer opponent.
        Texture2D blank = new Texture2D(96, 96) { name = "blank" };
        GameObject room = Make("WaitingRoom");
        CreateRoom create = room.AddComponent<CreateRoom>();
        create.timeOut = 30;
        create.waitingLabel = Label("Waiting", room, "Connecting");
        UserPhoto you = Make("You", room).AddComponent<UserPhoto>();
        you.profilePhoto = Make("Photo", you.gameObject).AddComponent<RawImage>();
        you.nameLabel = Label("Name", you.gameObject);
        for (int i = 0; i < 3; i++)
        {
            OpponentPhoto opponent = Make("Opponent" + (i + 1), room).AddComponent<OpponentPhoto>();
            opponent.opponentIndex = i;
            opponent.computerPhoto = blank;
            opponent.profilePhoto = Make("Photo", opponent.gameObject).AddComponent<RawImage>();
            opponent.profilePhoto.gameObject.AddComponent<Animator>();
            opponent.nameLabel = Label("Name", opponent.gameObject, "Searching");
        }
        // The coins box starts hidden, and the shower aims its coins at the box's transform.
        create.coinsBox = Make("CoinsBox", room, false);
        create.coinsLabel = Label("Label", create.coinsBox);
        CoinShower shower = Make("Shower", room).AddComponent<CoinShower>();
        shower.coinsPrefab = Resources.Load<GameObject>("Coin");
        shower.coinsText = create.coinsBox.transform;
        create.showers = new[] { shower };
        // The timeout panel starts hidden and offers Home, Retry and Computer.
        create.timeOutGO = Make("TimeOut", room, false);
        Btn("Home", create.timeOutGO, create.Home);
        Btn("Retry", create.timeOutGO, create.Retry);
        Btn("Computer", create.timeOutGO, create.VSComputer);

        // The board is CreateRoom's playScene and starts hidden, so the Awake and Start of its
        // PlayersManager, TempScript and LudoBoard wait until it is shown.
        GameObject board = create.playScene = Make("Board", null, false);
        PlayersManager manager = board.AddComponent<PlayersManager>();
        TempScript temp = board.AddComponent<TempScript>();
        board.AddComponent<ProfilePhotoDownloader>();
        LudoBoard ludo = board.AddComponent<LudoBoard>();
        ludo.safePoints = new Waypoint[0];
        // The ring holds 52 squares, each with index and worldPosition equal to its number, placed
        // on the scale-1 circle. There are no safe points.
        ludo.worldWaypoints = new Waypoint[52];
        GameObject ring = Make("Ring", board);
        for (int i = 0; i < 52; i++)
        {
            ludo.worldWaypoints[i] = Point(i, ring, i, i, RingPosition(i, 1));
        }

        // The game-over panel starts hidden. TempScript and every seat's win effect hold a
        // reference to it.
        GameObject gameOver = Make("GameOver", board, false);
        GameOver result = gameOver.AddComponent<GameOver>();
        temp.gameOverUI = gameOver;
        result.panel1 = Make("Result", gameOver);
        result.win = Label("Win", result.panel1, "You won!").gameObject;
        result.loose = Label("Lose", result.panel1, "You lost").gameObject;
        result.rewardLabel = Label("Label", Make("Reward", result.panel1));
        result.panel2 = Make("Ranking", gameOver);
        result.playerLabels = new Text[4];
        result.playerImages = new RawImage[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject place = Make("Place" + (i + 1), result.panel2);
            result.playerLabels[i] = Label("Name", place);
            result.playerImages[i] = Make("Photo", place).AddComponent<RawImage>();
        }
        Btn("Home", gameOver, result.Home);
        Btn("Retry", gameOver, result.Retry);
        Btn("Quit", gameOver, result.Quit);

        GameObject chat = Make("Chat", board, false);
        ChatService service = chat.AddComponent<ChatService>();
        service.menu1 = Make("Smileys", chat, false);
        service.menu2 = Make("Texts", chat, false);
        service.menu3 = Make("Menu3", chat, false);
        service.menu4 = Make("Menu4", chat, false);
        Btn("ShowSmileys", chat, () => service.menu1.SetActive(true));
        Btn("ShowTexts", chat, () => service.menu2.SetActive(true));
        Btn("Close", chat, () => chat.SetActive(false));
        // Only entries 18 to 20 of the shared text list have text. Indices below 18 go to the
        // Smileys menu and the rest to Texts, and each button sends its own captured index.
        string[] texts = new string[21];
        texts[18] = "Hello!";
        texts[19] = "Good luck!";
        texts[20] = "Well played!";
        foreach (int index in new[] { 0, 1, 2, 18, 19, 20 })
        {
            Btn(index.ToString(), index < 18 ? service.menu1 : service.menu2, () => service.SendMessage(index));
        }

        GameObject pauseButton = Make("PauseButton", board);
        GameObject pause = Make("Pause", board, false);
        pause.AddComponent<PauseAd>();
        // The pause button and panel each hide the other, and each one's BackScript targets the
        // other.
        Click(pauseButton, () => Switch(pauseButton, pause));
        Back(pauseButton, pause);
        Back(pause, pauseButton);
        Btn("Resume", pause, () => Switch(pause, pauseButton));
        Btn("Home", pause, result.Home);

        Sprite[] faces = new Sprite[6];
        for (int i = 0; i < 6; i++)
        {
            // The faces are named "1" to "6", so face i is the sprite for a roll of i + 1.
            faces[i] = Picture((i + 1).ToString());
        }
        manager.allPlayers = new Player[4];
        for (int seat = 0; seat < 4; seat++)
        {
            string name = seatNames[seat];
            PawnColor color = seatColors[seat];
            Waypoint start = ludo.worldWaypoints[startSquares[seat]];
            Waypoint[] lane = new Waypoint[6];
            GameObject laneObject = Make(name + "Lane", board);
            for (int i = 0; i < 6; i++)
            {
                // Lane indices start at (start + 50) % 52 + 1. Red starting on 0 gets 51 to 56,
                // Yellow on 26 gets 25 to 30, Blue on 13 gets 12 to 17, and Green on 39 gets 38 to
                // 43. worldPosition -1 marks squares off the ring. Positions run from 0.85 of the
                // start square's vector down to 0.25 toward the centre.
                lane[i] = Point(i, laneObject, (startSquares[seat] + 50) % 52 + 1 + i, -1, start.position * (0.85f - i * 0.12f));
            }
            // The seat's colour decides which LudoBoard fields get this lane and start square, and
            // any colour not matched above lands in green.
            if (color == PawnColor.RED)
            {
                ludo.redHomeWaypoints = lane;
                ludo.redStartPoint = start;
            }
            else if (color == PawnColor.YELLOW)
            {
                ludo.yellowHomeWaypoints = lane;
                ludo.yellowStartPoint = start;
            }
            else if (color == PawnColor.BLUE)
            {
                ludo.blueHomeWaypoints = lane;
                ludo.blueStartPoint = start;
            }
            else
            {
                ludo.greenHomeWaypoints = lane;
                ludo.greenStartPoint = start;
            }

            Player player = manager.allPlayers[seat] = Make(name, board).AddComponent<Player>();
            // IDs "1" to "4" serve local games. TempScript.SetMultiplayerGame replaces them with
            // participant ids online.
            player.playerID = (seat + 1).ToString();
            player.pawns = new Pawn[4];
            for (int i = 0; i < 4; i++)
            {
                Pawn pawn = player.pawns[i] = Make("Pawn" + i, player.gameObject).AddComponent<Pawn>();
                pawn.gameObject.AddComponent<BoxCollider>();
                // pawnNumber 0 to 3 is the number that TempScript.PawnNumberReceived matches
                // against.
                pawn.pawnNumber = (short)i;
                pawn.color = color;
                pawn.owner = player;
                // The four pawns sit on the outer circle at the start square offset by -1.5, -0.5,
                // 0.5 and 1.5 squares, so Red's spread from square -1.5 to 1.5.
                pawn.transform.position = RingPosition(startSquares[seat] + i - 1.5f, 1.3f);
                Make("Highlight", pawn.gameObject, false);
                pawn.pawn = Make("pawn", pawn.gameObject).transform;
                pawn.pawn.gameObject.AddComponent<Animator>();
            }
            // The win effect starts hidden and carries the game-over panel, particles and a
            // two-second clip.
            player.winEffect = Make("Win", player.gameObject, false);
            player.winEffect.AddComponent<OnDiceFinish>().gameOverUI = gameOver;
            player.winEffect.AddComponent<ParticleSystem>();
            player.winEffect.AddComponent<AudioSource>().clip = Clip(2);

            // Each seat's panel starts hidden and holds that seat's dice and speech bubble.
            GameObject panel = Make(name + "Panel", board, false);
            LudoDice dice = player.myDice = Make("Dice", panel).AddComponent<LudoDice>();
            dice.owner = player;
            dice.numbers = faces;
            dice.lockImage = Make("Lock", dice.gameObject);
            dice.lockLabel = Label("Label", dice.lockImage);
            dice.arrow = Make("Arrow", dice.gameObject);
            dice.btn_message = Btn("Message", dice.gameObject, () => chat.SetActive(true)).gameObject;
            dice.boatUI = Btn("Bot", dice.gameObject, player.DeActivateBot).gameObject;
            dice.waitUI = Make("Wait", dice.gameObject);
            dice.diceImage = Make("Face", dice.gameObject).AddComponent<Image>();
            dice.animator = dice.diceImage.gameObject.AddComponent<Animator>();
            // Tapping the dice face rolls. The Bot button switches the seat's bot off, and Message
            // opens the chat.
            Click(dice.diceImage.gameObject, dice.RollDice);
            dice.playerPhoto = Make("Photo", dice.gameObject).AddComponent<RawImage>();
            dice.playerName = Label("Name", dice.gameObject);
            dice.timerImage = Make("Timer", dice.gameObject).AddComponent<Image>();

            MessageUI bubble = player.messageUI = Make("Bubble", panel).AddComponent<MessageUI>();
            bubble.textBox = Picture("textBox");
            bubble.smileyBox = Picture("smileyBox");
            bubble.buttonBG = bubble.gameObject.AddComponent<Image>();
            bubble.textlabel = Label("Text", bubble.gameObject);
            bubble.smileys = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                bubble.smileys[i] = Make("Smiley" + i, bubble.gameObject, false);
            }
            // All four bubbles share one texts array, so a change to one entry shows on every
            // seat.
            bubble.texts = texts;
        }
    }

    /// <summary>The ring is a circle of 52 squares one unit apart; scale 1.3 is the yards around it.</summary>
    static Vector3 RingPosition(float square, float scale)
    {
        // Square 13 gives an angle of π/2, which puts Blue's start at the top. A radius of
        // 52/(2π), about 8.28, makes the circumference 52 units. Scale 1.3 gives about 10.76.
        // Fractional squares are allowed.
        double angle = square * 2 * System.Math.PI / 52;
        float radius = 52 / (2 * Mathf.PI) * scale;
        return new Vector3(radius * (float)System.Math.Cos(angle), radius * (float)System.Math.Sin(angle), 0);
    }

    static Waypoint Point(int name, GameObject parent, int index, int worldPosition, Vector3 position)
    {
        // The object is named after the number, while index and worldPosition are stored exactly
        // as given.
        Waypoint point = Make(name.ToString(), parent).AddComponent<Waypoint>();
        point.index = index;
        point.worldPosition = worldPosition;
        point.transform.position = position;
        return point;
    }

    static GameObject BuildSceneLoader()
    {
        GameObject root = Make("SceneLoader");
        // The Spinner child is what SceneLoader gets as its loading object, and the label carries
        // a LoadingText.
        root.AddComponent<SceneLoader>().loading = Make("Spinner", root);
        Label("Label", root, "Loading").gameObject.AddComponent<LoadingText>();
        return root;
    }

    static GameObject BuildLobbyListener()
    {
        GameObject root = Make("LobbyListener");
        EventListener listener = root.AddComponent<EventListener>();
        // The dialog is created active, so the status label shows as soon as the prefab does.
        listener.dialog = Make("Dialog", root);
        listener.textLabel = Label("Status", listener.dialog);
        // The copy's own listener: a prefab's button reaches the instance, not the template.
        Btn("Cancel", listener.dialog, () => Object.FindObjectOfType<EventListener>().Cancel());
        return root;
    }
}
