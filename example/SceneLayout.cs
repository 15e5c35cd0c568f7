/*
 * Builds each scene's object tree in code whenever a scene loads: Install subscribes Lay to
 * SceneManager.sceneLoaded, and Lay picks one builder per scene path, so Install has to run before
 * the first LoadScene. Each builder makes root objects, adds the game's components and fills their
 * fields, either directly or through Set, which writes private serialized fields by reflection.
 * Buttons are wired through persistent onClick listeners, and IntClick carries the int argument
 * some handlers take. The helpers share one convention: paths are slash-separated child names
 * created on demand, and every button made by Btn gets an Image and a child named Text that Label
 * reads back.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Lays out each scene's root objects with their scripts, as the Unity scenes would. Fields left
    /// empty here get the stand-in's blank objects; only what a blank would get wrong is set.
    /// </summary>
    public static class SceneLayout
    {
        public static void Install()
        {
            // The screen is set to a 1080 by 1920 portrait size here, before any scene is loaded
            // and laid out.
            Screen.width = 1080;
            Screen.height = 1920;
            // Removing Lay before adding it keeps a single subscription, so calling Install a
            // second time does not lay every scene out twice.
            SceneManager.sceneLoaded -= Lay;
            SceneManager.sceneLoaded += Lay;
        }

        /// <summary>
        /// Receives the loaded scene's path; the cases use the same "Scenes/..." strings that
        /// Program loads and waits for through Host.ActiveScene.
        /// </summary>
        static void Lay(string scene)
        {
            // A path with no case gets no objects at all, so a scene missing here loads empty.
            switch (scene)
            {
                case "Scenes/LogoScene":
                    LayLogo();
                    break;
                case "Scenes/StartScene":
                    LayStart();
                    break;
                case "Scenes/FileSelectScene":
                    LayFileSelect();
                    break;
                case "Scenes/MainScene":
                    LayMain();
                    break;
                case "Scenes/GameOver":
                    LayGameOver();
                    break;
                case "Scenes/BlackScene":
                    LayBlack();
                    break;
                case "Scenes/StockScene":
                    LayStock();
                    break;
            }
        }

        #region Scenes
        static void LayLogo()
        {
            // The root is named LogoScene; Program's Launch only waits for the active scene to
            // become StartScene after this object has run its frames.
            Root("LogoScene").AddComponent<LogoScene>();

            CreateBGM bgm = Root("CreateBGM").AddComponent<CreateBGM>();
            // BackGroundMusic and AudioSystem are public fields filled directly, while the private
            // ones below go through Set by field name.
            bgm.BackGroundMusic = Host.Prefab("BackGroundMusic");
            bgm.BackGroundMusic.AddComponent<AudioSource>();
            bgm.BackGroundMusic.AddComponent<BackGroundMusic>();
            bgm.BackGroundMusic.AddComponent<UnityAdsManager>();
            bgm.AudioSystem = Host.Prefab("AudioSystem");
            bgm.AudioSystem.AddComponent<AudioSource>();
            bgm.AudioSystem.AddComponent<AudioSystem>();
            // AdsManagerProty and LessonTipsExtraProty receive the GameObject, not the component,
            // which is why each Prefab call ends in .gameObject.
            Set(bgm, "AdsManagerProty", Prefab<AdsManager>("AdsManager").gameObject);
            Set(bgm, "LessonTipsExtraProty", Prefab<LessonTipsExtra>("TIPS_MANAGER").gameObject);

            // The career manager is built first so its private PanelEventProty can be filled
            // before it goes into the Managers array below.
            CareerEventManager career = Prefab<CareerEventManager>("CareerEventManager");
            Set(career, "PanelEventProty", CareerEventPanel().gameObject);
            // The array order is season, notch, career event and lesson tips managers; Set stores
            // the array object itself in the field.
            Set(bgm, "Managers", new GameObject[]
            {
                Prefab<SeasonManager>("SeasonManager").gameObject,
                Prefab<CheckNotch>("CheckNotch").gameObject,
                career.gameObject,
                Prefab<LessonTipsManager>("LessonTipsManager").gameObject,
            });
        }

        static void LayStart()
        {
            Transform canvas = Root("Canvas").transform;
            // Program's EnterNewLife finds this object by the root name "StartScene", then calls
            // onStartClick and fills inputName, so this name and those fields must stay as they
            // are.
            startScene start = Root("StartScene").AddComponent<startScene>();
            start.btnStart = Btn(canvas, "btnStart", start.onStartClick);
            // Label reads the "Text" child that Btn created under btnStart, so each label line has
            // to follow the button it captions.
            start.txtStartGame = Label(start.btnStart);
            // Only btnRead is made gray-capable, by the trailing true that adds btnGray.
            start.btnRead = Btn(canvas, "btnRead", start.onReadClick, true);
            start.txtReadGame = Label(start.btnRead);
            start.btnWeinxin = Btn(canvas, "btnWeixin", start.OnWeixinClick);
            start.btnFaceBook = Btn(canvas, "btnFaceBook", start.OnFaceBookClick);
            start.btnTwitter = Btn(canvas, "btnTwitter", start.OnTwitterClick);
            start.btnSetting = Btn(canvas, "btnSetting", start.OnSettingClick);
            start.btnAudio = Btn(canvas, "btnAudio", start.OnAudioClick);
            start.btnMusic = Btn(canvas, "btnMusic", start.OnMusicClick);
            start.btnRank = Btn(canvas, "btnRank", start.OnRankClick);

            // The name panel sits under the canvas; its input field and the Enter and Back buttons
            // are its children, so Program's typed name reaches startScene through
            // start.inputName.
            start.enterNamePanel = Go(canvas, "PanelEnterName");
            start.inputName = Add<InputField>(start.enterNamePanel.transform, "inputName");
            Btn(start.enterNamePanel.transform, "btnEnter", start.onEnterGameClick);
            Btn(start.enterNamePanel.transform, "btnBack", start.OnBackClick);
            // The settings panel starts inactive, and passing start takes the branch of Setting
            // that links the panel back to the start menu.
            start.panelSetting = Setting(Go(canvas, "PanelSetting", false), start);

            Root("PlatformShop").AddComponent<PlatformShop>();
        }

        static void LayFileSelect()
        {
            Transform canvas = Root("Canvas").transform;
            // The file list is a PanelFiles child of the canvas, with its rows built from the
            // FileRow prefab and placed under Scroll/Content.
            fileSelectView view = Add<fileSelectView>(canvas, "PanelFiles");
            view.fileProty = FileRow().gameObject;
            view.fileScroll = Scroll(view.transform, "Scroll/Content");
            Btn(view.transform, "btnBack", view.onBtnBackClick);

            FileSceneManager manager = Root("FileSceneManager").AddComponent<FileSceneManager>();
            // Notices open under the same canvas the file panel uses.
            manager.NoticeParent = canvas;
            manager.NoticePanel = NoticePanel().gameObject;
            manager.History = History().gameObject;
        }

        static void LayMain()
        {
            Transform canvas = Root("Canvas").transform;
            // The HUD is an active canvas child here; the casino and blackjack scenes build the
            // same HUD on a prefab instead.
            hudPanel hud = Hud(Go(canvas, "HUD_PANEL_NAME"));

            personPanel person = Add<personPanel>(canvas, "PanelPerson");
            person._imgHome = Add<Image>(person.transform, "imgHome");
            // All three faces hang under imgHome; only the two relation faces get isRelate set to
            // true.
            person.PlayerFace = Add<PlayerFaces>(person._imgHome.transform, "imgPlayer");
            person.SingleFace = Add<PlayerFaces>(person._imgHome.transform, "imgGFSingle");
            person.MuiltFace = Add<PlayerFaces>(person._imgHome.transform, "imgGFMuilt");
            Set(person.SingleFace, "isRelate", true);
            Set(person.MuiltFace, "isRelate", true);
            person.History = History().gameObject;
            // Label on the button returned by Btn gives the caption object, so txtHistory is the
            // Text child of btnHistory.
            person.txtHistory = Label(Btn(person.transform, "btnHistory", person.OnClickHistory));

            // Program's PrintLog finds this panel as "Canvas/PanelEvent" and reads the children of
            // txtScroll, so the name, the parent and that field are relied on outside this file.
            eventPanel log = Add<eventPanel>(canvas, "PanelEvent");
            log.txtProty = Host.Prefab("txtEvent");
            // Each log line is expected to carry a Text, which PrintLog reads and strips of
            // rich-text tags before printing.
            log.txtProty.AddComponent<Text>();
            Add<Image>(log.txtProty.transform, "imgIcon");
            // Scroll returns the transform of Scroll/Content, which carries a VerticalLayoutGroup;
            // log lines become its children.
            log.txtScroll = Scroll(log.transform, "Scroll/Content");
            log.ParkProty = Park().gameObject;
            log.txtGambling = Label(Btn(log.transform, "btnGambling", log.OnClickGamb));
            log.txtParking = Label(Btn(log.transform, "btnParking", log.OnClickPark));

            // The tiles are in CareerType order, so their icons are PanelShowItem's destinations.
            selectPanel select = Add<selectPanel>(canvas, "PanelSelect");
            // The grid layout is added to the select panel itself, and the tiles below are created
            // as its direct children.
            select.gameObject.AddComponent<GridLayoutGroup>();
            Transform tiles = select.transform;
            // Each Tile call fills its icon and label through out parameters at once, so ImgWork
            // and _txtWork exist as soon as the first element is built.
            select.Selections = new RectTransform[]
            {
                Tile(tiles, "btnWork", select.onClickWork, out select.ImgWork, out select._txtWork),
                Tile(tiles, "btnHome", select.onClickHome, out select.ImgHome, out select._txtHome),
                Tile(tiles, "btnVehicle", select.onClickVehicle, out select.ImgCarr, out select._txtVehicle),
                Tile(tiles, "btnRelate", select.onClickRelate, out select.ImgRela, out select._txtRelate),
                Tile(tiles, "btnDiet", select.onClickDiet, out select.ImgDiet, out select._txtDiet),
                Tile(tiles, "btnLesson", select.onClickLesson, out select.ImgLess, out select._txtLesson),
            };
            // These are the icon rects in the same six-tile order as Selections; the index of a
            // tile and of its icon match, for example index 2 is the vehicle tile and its ImgCarr
            // icon.
            select.AdjustButtons = new RectTransform[]
            {
                Rect(select.ImgWork), Rect(select.ImgHome), Rect(select.ImgCarr),
                Rect(select.ImgRela), Rect(select.ImgDiet), Rect(select.ImgLess),
            };
            select._careerScroll = CareerSelect().gameObject;
            // The select panel gets the RectTransforms of the person and log panels through their
            // private fields.
            Set(select, "PanelPerson", Rect(person));
            Set(select, "PanelEvent", Rect(log));

            // "Panel/PanelMonthly" creates an intermediate Panel object under the canvas, then
            // PanelMonthly under it.
            monthlyPanel monthly = Add<monthlyPanel>(canvas, "Panel/PanelMonthly");
            monthly.txtProty = Prefab<Text>("txtMonthly").gameObject;
            monthly.txtScroll = Scroll(monthly.transform, "Scroll/Content");

            PanelShowItem item = Add<PanelShowItem>(canvas, "PanelShowItem", false);
            // Destinations is assigned the very same array as AdjustButtons, not a copy, so both
            // names see any later change to its elements.
            item.Destinations = select.AdjustButtons;

            // This Btn overload adds no listener; the BuffButton component is added afterwards so
            // its method can be wired by hand.
            Button buffButton = Btn(canvas, "BtnBuff");
            BuffButton buff = buffButton.gameObject.AddComponent<BuffButton>();
            // Panel and Parent are private, so they are set by name after the listener is
            // attached.
            buffButton.onClick.AddPersistentListener(buff.OnClickButton);
            Set(buff, "Panel", BuffPanel().gameObject);
            Set(buff, "Parent", canvas);

            Button blackJackButton = Btn(canvas, "BtnBlackJack");
            // BlackJackButton is added and wired in one expression; blackJackButton is kept
            // because the season panel below dresses its Image.
            blackJackButton.onClick.AddPersistentListener(blackJackButton.gameObject.AddComponent<BlackJackButton>().OnClickButton);

            // The video button is gray-capable, and its btnGray is later handed to NewVideoButton
            // through btnVideo.
            Button videoButton = Btn(canvas, "BtnVideo", true);
            Animator flip = videoButton.gameObject.AddComponent<Animator>();
            NewVideoButton video = videoButton.gameObject.AddComponent<NewVideoButton>();
            videoButton.onClick.AddPersistentListener(video.OnClickShowVideo);
            // The button flips to its tips; the flip's clips call back as their animation events.
            Set(video, "isAnimate", true);
            flip.events["Flap"] = video.ShowBackTips;
            flip.events["Back"] = video.HideBackTips;
            Set(video, "btnVideo", videoButton.GetComponent<btnGray>());
            Set(video, "PromotionProty", Promotion().gameObject);
            Set(video, "ChrismasProty", Promotion().gameObject);
            // imgSell and GoChrisMas start inactive as children of the video button.
            Set(video, "imgSell", Add<Image>(videoButton.transform, "imgSell", false));
            Set(video, "GoChrisMas", Go(videoButton.transform, "GoChrisMas", false));

            Button lotteryButton = Btn(canvas, "BtnLottery");
            LotteryButton lottery = lotteryButton.gameObject.AddComponent<LotteryButton>();
            lotteryButton.onClick.AddPersistentListener(lottery.OnClickButton);
            // The lottery panel and its parent are both set by private field name, and txtTitle is
            // the button's own Text caption.
            Set(lottery, "Panel", LotteryPanel().gameObject);
            Set(lottery, "Parent", canvas);
            Set(lottery, "txtTitle", Label(lotteryButton));

            // In season the theme recolours the captions and dresses the real BlackJack and
            // Future-market buttons.
            PanelSeason season = Add<PanelSeason>(canvas, "PanelSeason");
            // Color.yellow is passed as an object and stored as it is, since Color is not an enum.
            Set(season, "ColorText", Color.yellow);
            Set(season, "ImageBlackJack", Resources.Load<Sprite>("season/btnBlackJack"));
            Set(season, "ImageStock", Resources.Load<Sprite>("season/btnStock"));
            Set(season, "ButtonBlackJack", blackJackButton.GetComponent<Image>());
            // txtGambling is the Text child of btnGambling, so its parent's Image is the Image
            // that Btn put on the btnGambling button itself.
            Set(season, "ButtonStock", log.txtGambling.transform.parent.GetComponent<Image>());
            Set(season, "ImgLantern", Add<Image>(season.transform, "imgLantern", false));
            // Many creates button0 and button1 under the season panel; frame, buttonText and
            // downText follow the same naming with index 0 and 1.
            Set(season, "Buttons", Many<Image>(season.transform, "button", 2));
            Set(season, "Frames", Many<Image>(season.transform, "frame", 2));
            Text[] buttonTexts = Many<Text>(season.transform, "buttonText", 2);
            foreach (Text text in buttonTexts)
            {
                // Each caption gets an Outline before the array is stored in ButtonText.
                text.gameObject.AddComponent<Outline>();
            }
            Set(season, "ButtonText", buttonTexts);
            Set(season, "DownText", Many<Text>(season.transform, "downText", 2));

            // The damn line is a canvas child with no fields set.
            Add<GodDamnLine>(canvas, "imgDamnLine");
            // The shadow panel is kept for the tutorial, which gets it as PanelShadow.
            GameObject shadow = Go(canvas, "PanelShadow");

            GameSystem system = Root("GameSystem").AddComponent<GameSystem>();
            // GameSystem receives its prefab components and the panels built above; Hud, Person,
            // Select and EventLog are the same objects already placed under the canvas.
            Set(system, "NoticeProty", NoticePanel());
            Set(system, "GetItemProty", Prefab<ShowGetItem>("ShowGetItem"));
            Set(system, "ShopProty", Shop());
            Set(system, "SignInProty", SignIn());
            Set(system, "ItemPanel", item);
            Set(system, "Hud", hud);
            Set(system, "Person", person);
            Set(system, "Select", select);
            Set(system, "EventLog", log);

            // Step i+1 sits at index i; each step's mask finds its button under the HUD or the tiles.
            Tutorial tutorial = Root("Tutorial").AddComponent<Tutorial>();
            tutorial.TransformCanvas = canvas;
            tutorial.PanelShadow = shadow;
            // Steps whose second argument is true name HUD objects that Hud creates (btnEntertain,
            // date, btnSports); the others name select tiles (btnHome, btnWork, btnDiet,
            // btnRelate). Step 9 names no button at all.
            tutorial.TutorialProtys = new GameObject[]
            {
                TutorialStep(1, false, "btnHome"),
                TutorialStep(2, false, "btnWork"),
                TutorialStep(3, false, "btnDiet"),
                TutorialStep(4, true, "btnEntertain"),
                TutorialStep(5, true, "date"),
                TutorialStep(6, true, "btnSports"),
                TutorialStep(7, false, "btnRelate"),
                TutorialStep(8, false, "btnRelate"),
                TutorialStep(9, false, string.Empty),
            };

            // Each scene that needs the platform shop gets its own root object; the start scene
            // makes one too.
            Root("PlatformShop").AddComponent<PlatformShop>();

            GameObject camera = Root("Main Camera");
            // The notch adapter and the camera sit on the same "Main Camera" object, and the
            // camera component is what MainCamera receives.
            Set(camera.AddComponent<AndroidNotchAdapt>(), "MainCamera", camera.AddComponent<Camera>());
        }

        static void LayGameOver()
        {
            Transform canvas = Root("Canvas").transform;
            // The game-over scene component lives on a canvas child, and its two panels start
            // inactive.
            GameOverScene scene = Add<GameOverScene>(canvas, "GameOverScene");
            scene.GOLifeLack = Go(scene.transform, "GOLifeLack", false);
            scene.PersidentFlower = Go(scene.transform, "PersidentFlower", false);
            // Only the happy end offers Continue: its buttons stand among the flowers that only it
            // shows. The other endings go back from their caption box or their old-age panel.
            scene.txtFinish = Label(Btn(scene.PersidentFlower.transform, "btnFinish", scene.OnClickFinish));
            // Both the happy-end buttons sit under PersidentFlower, so they show only when that
            // panel does.
            scene.txtContinue = Label(Btn(scene.PersidentFlower.transform, "btnContinue", scene.OnClickContinue));
            scene.imgContent = Add<Image>(scene.transform, "imgContent", false);
            // Both back buttons call OnBtnClick, one from the caption box and one from the
            // life-lack panel.
            Btn(scene.imgContent.transform, "btnBack", scene.OnBtnClick);
            Btn(scene.GOLifeLack.transform, "btnBack", scene.OnBtnClick);

            // GoResults[i] is the panel of GameOverType i + 2.
            GameOverManager manager = Add<GameOverManager>(canvas, "GameOverManager");
            // Seven panels cover types 2 to 8; for example i = 0 makes Result2 and i = 6 makes
            // Result8.
            manager.GoResults = new GameObject[7];
            for (int i = 0; i < manager.GoResults.Length; i++)
            {
                manager.GoResults[i] = Go(manager.transform, "Result" + (i + 2), false);
            }
            // GoResults[3] is Result5, the happy-end panel, which holds the particle and its own
            // Finish and Continue buttons.
            manager.HappyEndParticles = new ParticleSystem[] { Add<ParticleSystem>(manager.GoResults[3].transform, "Particle") };
            manager.TxTHappyEndFinish = Label(Btn(manager.GoResults[3].transform, "btnFinish", manager.OnClickFinish));
            manager.TxTHappyEndContinue = Label(Btn(manager.GoResults[3].transform, "btnContinue", manager.OnClickContinue));
            // The "…ButWorth" panels (types 6 to 8) caption their own Finish.
            manager.TxTLifeLackButFinish = Label(Btn(manager.GoResults[4].transform, "btnFinish", manager.OnClickFinish));
            // GoResults[4], [5] and [6] are Result6, Result7 and Result8, each with a Finish
            // button wired to the same OnClickFinish.
            manager.TxTHealthLackButFinish = Label(Btn(manager.GoResults[5].transform, "btnFinish", manager.OnClickFinish));
            manager.TxTHappinessLackButFinish = Label(Btn(manager.GoResults[6].transform, "btnFinish", manager.OnClickFinish));
        }

        static void LayBlack()
        {
            Transform canvas = Root("Canvas").transform;
            Transform game = Go(canvas, "PanelGame").transform;
            // BlackIPX is added to the canvas itself and gets the title and game panels as
            // RectTransforms.
            BlackIPX ipx = canvas.gameObject.AddComponent<BlackIPX>();
            // PanelTitle is created here; the close and help buttons later reuse it, because Go
            // finds an existing child before creating one.
            Set(ipx, "PanelTitle", Rect(Go(canvas, "PanelTitle")));
            Set(ipx, "PanelGame", Rect(game));

            BlackJackManager manager = Root("BlackJackManager").AddComponent<BlackJackManager>();
            Image poker = Add<Image>(game, "imgPoker");
            // The poker card carries an Animator and CardAni before it is given to the manager as
            // the card prefab.
            poker.gameObject.AddComponent<Animator>();
            poker.gameObject.AddComponent<CardAni>();
            Set(manager, "PokerProty", poker);
            // The banker hand is built first with isBanker true; both hands are children of the
            // game panel.
            Set(manager, "Bank", Hand(game, "Bank", true));
            Set(manager, "Player", Hand(game, "Player", false));
            Set(manager, "imgPlayerBetProty", Add<Image>(game, "imgPlayerBet", false));
            // The blackjack scene's HUD is built on a prefab object, not placed in the canvas, and
            // the manager gets its GameObject.
            Set(manager, "hudProty", Hud(Host.Prefab("HUD_PANEL_NAME")).gameObject);
            Set(manager, "Canvas", canvas);
            Set(manager, "DamnLine", Rect(Add<GodDamnLine>(canvas, "imgDamnLine")));
            Set(manager, "HelpProty", Prefab<BlackJackHelp>("PanelHelp").gameObject);
            Set(manager, "TipsProty", Prefab<AniTipsProty>("Tips").gameObject);
            Set(manager, "txtHistoryProty", Add<Text>(game, "History/txtHistory"));
            // Chips 0 to 3 each call OnClickBet with their own index through IntClick; for example
            // chip2 calls OnClickBet(2).
            Image[] chips = new Image[4];
            for (int i = 0; i < chips.Length; i++)
            {
                chips[i] = Btn(game, "chip" + i, manager, "OnClickBet", i, true).GetComponent<Image>();
            }
            Set(manager, "imgChips", chips);
            // The Deal button is kept in a local because the tutorial below needs the Button
            // itself while the manager gets its btnGray.
            Button deal = Btn(game, "btnDeal", manager.OnClickDeal, true);
            Set(manager, "BtnDeal", deal.GetComponent<btnGray>());
            // btnHit is wired to OnClickHint, the handler name as it exists on the manager.
            Set(manager, "BtnHit", Btn(game, "btnHit", manager.OnClickHint, true).GetComponent<btnGray>());
            Set(manager, "BtnStand", Btn(game, "btnStand", manager.OnClickStand, true).GetComponent<btnGray>());
            Set(manager, "BtnSurrend", Btn(game, "btnSurrend", manager.OnClickSurrend, true).GetComponent<btnGray>());
            // Both title buttons go under PanelTitle, found by path through the object created
            // earlier.
            Btn(canvas, "PanelTitle/btnClose", manager.OnClickClose);
            Btn(canvas, "PanelTitle/btnHelp", manager.OnClickHelp);

            // The tutorial clones the chip and Deal buttons and turns off their persistent call 0.
            BlackJackTutorial tutorial = Root("BlackJackTutorial").AddComponent<BlackJackTutorial>();
            Set(tutorial, "PanelTutorial", Go(canvas, "PanelTutorial"));
            // btnChip1 receives the first chip, the one named chip0.
            Set(tutorial, "btnChip1", chips[0].GetComponent<Button>());
            Set(tutorial, "btnDeal", deal);
            Set(tutorial, "HandProty", Prefab<Image>("Hand").gameObject);

            GameObject audio = Root("BlackAudio");
            // The audio source is added before BlackAudio on the same root.
            audio.AddComponent<AudioSource>();
            audio.AddComponent<BlackAudio>();
        }

        static void LayStock()
        {
            Transform canvas = Root("Canvas").transform;
            // The casino table is a canvas child, and every betting control below is its child.
            Transform table = Go(canvas, "PanelCasino").transform;

            CasinoManager casino = Root("CasinoManager").AddComponent<CasinoManager>();
            casino.Canvas = canvas;
            casino.hudPanel = Hud(Host.Prefab("HUD_PANEL_NAME")).gameObject;
            // The roll button is gray-capable and its caption is kept as txtBtnRoll.
            casino.btnBet = Btn(table, "btnRoll", casino.OnClickRandomResult, true);
            casino.txtBtnRoll = Label(casino.btnBet);
            Button back = Btn(table, "btnBack", casino.OnClickBack);
            casino.betSelects = new Image[4];
            for (int i = 0; i < casino.betSelects.Length; i++)
            {
                // Each chip i calls OnClickBetChip(i); its selection marker is an inactive
                // imgSelect child, stored at betSelects[i].
                casino.betSelects[i] = Add<Image>(Btn(table, "chip" + i, casino, "OnClickBetChip", i).transform, "imgSelect", false);
            }
            // The three dice are dice0, dice1 and dice2 under the table.
            casino.ImgDices = Many<Image>(table, "dice", 3);
            casino.aniCup = Add<Image>(table, "aniCup");
            casino.aniCup.gameObject.AddComponent<Animator>();

            // One area per row of casino.json, ids 1..29.
            GameObject chip = Prefab<Image>("chip").gameObject;
            // Area id sits at index id - 1, so area1 is areas[0] and area29 is areas[28].
            RectTransform[] areas = new RectTransform[29];
            for (int id = 1; id <= areas.Length; id++)
            {
                // Each area button calls OnClickBetArea with its own id and gets an Animator and a
                // UIBetArea bound to the casino.
                Button button = Btn(table, "area" + id, casino, "OnClickBetArea", id);
                button.gameObject.AddComponent<Animator>();
                UIBetArea area = button.gameObject.AddComponent<UIBetArea>();
                area.Identity = id;
                area.manager = casino;
                // Every area gets the same chip object as its chip prefab.
                area.chipProty = chip;
                areas[id - 1] = Rect(button);
            }
            // AdjustRes on the table receives the area rects plus those of the roll, back, title
            // and damn-line objects.
            AdjustRes fit = table.gameObject.AddComponent<AdjustRes>();
            fit.btnBets = areas;
            fit.btnRoll = Rect(casino.btnBet);
            fit.btnBack = Rect(back);
            fit.imgTitle = Rect(Add<Image>(table, "imgTitle"));
            fit.imgDamnLine = Rect(Add<Image>(table, "imgDamnLine"));

            // Each stock row has its own Buy and Sell; the tutorial points at the first row's.
            StockManager stock = Root("StockManager").AddComponent<StockManager>();
            Set(stock, "Canvas", canvas);
            Set(stock, "PurchaseProty", PurchaseStock());
            Transform market = Go(canvas, "PanelStock").transform;
            // Stock id runs 1 to 3 and is stored at index id - 1; each row's Buy and Sell call
            // OnClickBuy(id) and OnClickSell(id).
            Button[] rows = new Button[3];
            for (int id = 1; id <= rows.Length; id++)
            {
                rows[id - 1] = Btn(market, "stock" + id);
                Btn(rows[id - 1].transform, "btnBuy", stock, "OnClickBuy", id);
                Btn(rows[id - 1].transform, "btnSell", stock, "OnClickSell", id);
            }
            Button stockVideo = Btn(market, "btnVideoStock", true);
            // The special video button receives its own Button through the private btnVideo field.
            Set(stockVideo.gameObject.AddComponent<SpecialVideoButton>(), "btnVideo", stockVideo);

            NewStockTutorial tutorial = Root("NewStockTutorial").AddComponent<NewStockTutorial>();
            // The tutorial gets the first row's transform and its btnBuy and btnSell children
            // found by name.
            Set(tutorial, "SelectStock", rows[0].transform);
            Set(tutorial, "btnBuy", rows[0].transform.Find("btnBuy"));
            Set(tutorial, "btnSell", rows[0].transform.Find("btnSell"));
            Set(tutorial, "ImageShadow", Go(canvas, "ImageShadow"));
            Set(tutorial, "HandProty", Prefab<Image>("Hand").gameObject);
            Set(tutorial, "StockGraphics", Go(market, "StockGraphics"));
            // The push prefab carries a Text child named Text before it is handed to the tutorial.
            GameObject push = Host.Prefab("Push");
            Add<Text>(push.transform, "Text");
            Set(tutorial, "PushProty", push);
        }
        #endregion

        #region Panels and prefabs
        /// <summary>The HUD on `go`: a MainScene object, or the prefab the casino and blackjack scenes instantiate.</summary>
        static hudPanel Hud(GameObject go)
        {
            // The HUD component goes on the given object, and its buttons and date box become that
            // object's children.
            Transform t = go.transform;
            hudPanel hud = go.AddComponent<hudPanel>();
            hud._activeScroll = ActiveSelect().gameObject;
            hud._PanelExtra = Extra().gameObject;
            // The date box is named "date", the name tutorial step 5 looks up; its text sits under
            // it as txtDate.
            hud.RectDate = Rect(Go(t, "date"));
            hud._txtDate = Add<Text>(hud.RectDate, "txtDate");
            // btnShop is the only HUD button whose GameObject is stored; the others are only
            // wired.
            hud.btnShop = Btn(t, "btnShop", hud.OnClickShop).gameObject;
            Btn(t, "btnSports", hud.onClickSports);
            Btn(t, "btnEntertain", hud.onClickEntertain);
            Btn(t, "btnSocial", hud.onClickSocial);
            Btn(t, "btnMenu", hud.onClickMenu);
            return hud;
        }

        /// <summary>Settings on `go`; `start` is the start menu, or null in game.</summary>
        static PanelSetting Setting(GameObject go, startScene start)
        {
            // The settings component is added to the given object, and the five buttons are its
            // children.
            PanelSetting setting = go.AddComponent<PanelSetting>();
            setting.btnAudio = Btn(go.transform, "btnAudio", setting.OnAudioBtnClick);
            setting.btnMusic = Btn(go.transform, "btnMusic", setting.OnMusicBtnClick);
            Btn(go.transform, "btnChinese", setting.OnChineseBtnClick);
            Btn(go.transform, "btnEnglish", setting.OnEnglishBtnClick);
            Btn(go.transform, "btnClose", setting.OnCloseBtnClick);
            // With a start menu the panel links back to it; a null start takes the in-game branch
            // below.
            if (start)
            {
                setting.startScript = start;
            }
            else
            {
                // In game Unity leaves startScript empty. The blank the prefab got goes at the end of
                // the frame: the dead reference reads as null and is never filled again.
                Object.Destroy(setting.startScript.transform.parent.gameObject);
            }
            // The same component is returned in both branches.
            return setting;
        }

        static PanelCareerEvent CareerEventPanel()
        {
            PanelCareerEvent panel = Prefab<PanelCareerEvent>("PanelCareerEvent");
            // The get button is gray-capable and stored by private name.
            Set(panel, "btnGet", Btn(panel.transform, "btnGet", true));
            // Six sprites are loaded, from careerEvent/icon0 to careerEvent/icon5.
            Set(panel, "SpriteIcons", Sprites("careerEvent/icon", 6));
            return panel;
        }

        static fileProty FileRow()
        {
            fileProty row = Prefab<fileProty>("fileProty");
            row.btnGo = Btn(row.transform, "btnGo", row.onClickGo);
            // The Go button's caption is txtInit; btnView is hidden after creation, but its
            // caption is still taken.
            row.txtInit = Label(row.btnGo);
            row.btnView = Btn(row.transform, "btnView", row.OnClickView);
            row.btnView.gameObject.SetActive(false);
            row.txtView = Label(row.btnView);
            Btn(row.transform, "btnDel", row.onClickDel);
            // The president and dead icons are already part of the row and are only hidden here.
            row.IconPersident.SetActive(false);
            row.IconDead.SetActive(false);
            // One figure per job type 1..5.
            row.ProtyPlayers = new GameObject[5];
            // Index i holds the Player(i + 1) prefab, so job type 1 is index 0 and type 5 is index
            // 4.
            for (int i = 0; i < row.ProtyPlayers.Length; i++)
            {
                row.ProtyPlayers[i] = Prefab<Image>("Player" + (i + 1)).gameObject;
            }
            // The delete tips dialog gets its own confirm and cancel buttons and is stored on the
            // row as a GameObject.
            DeleteTips tips = Prefab<DeleteTips>("DeleteTips");
            Btn(tips.transform, "btnConfirm", tips.OnClickConfirm);
            Btn(tips.transform, "btnCancel", tips.OnClickCancel);
            Set(row, "DeleteTipsProty", tips.gameObject);
            return row;
        }

        static noticePanel NoticePanel()
        {
            // btnConfirm, btnShop and btnVideo already exist on the notice and are only wired
            // here; BtnSeason and btnClose are created.
            noticePanel notice = Prefab<noticePanel>("PanelNotice");
            Button season = Btn(notice.transform, "BtnSeason", true);
            season.gameObject.AddComponent<BtnSeason>();
            Set(notice, "BtnSeason", season.gameObject);
            // Program's Tap closes any open notice through noticePanel.Instance.OnClickClose, the
            // same handler btnClose gets below.
            notice.btnConfirm.onClick.AddPersistentListener(notice.OnConfirmClick);
            notice.btnShop.onClick.AddPersistentListener(notice.OnShopClick);
            // Init hides btnShop: the Buy the player sees is btnVideo, which txtBuy captions.
            notice.btnVideo.onClick.AddPersistentListener(notice.OnShopClick);
            notice.txtBuy = Add<Text>(notice.btnVideo.transform, "Text");
            Btn(notice.transform, "btnClose", notice.OnClickClose);
            return notice;
        }

        static PanelHistory History()
        {
            PanelHistory history = Prefab<PanelHistory>("History");
            // HistoryProty rows are laid under Scroll/Content.
            history.HisProty = Prefab<HistoryProty>("HistoryProty").gameObject;
            history.Content = Scroll(history.transform, "Scroll/Content");
            // The history panel's two relation faces are already present and only get isRelate set
            // to true.
            Set(history.SingleFace, "isRelate", true);
            Set(history.MuiltFace, "isRelate", true);
            Button share = Btn(history.transform, "btnShare");
            // The share button gets a ShareButton component and calls its OnClickShare, while its
            // caption is kept as txtShare.
            share.onClick.AddPersistentListener(share.gameObject.AddComponent<ShareButton>().OnClickShare);
            history.txtShare = Label(share);
            history.txtShot = Label(Btn(history.transform, "btnShot", history.OnClickScreenShot));
            Btn(history.transform, "btnBack", history.OnClickBack);
            return history;
        }

        static ParkPanel Park()
        {
            ParkPanel park = Prefab<ParkPanel>("ParkPanel");
            // GONotice already exists on the park panel and is given an Animator.
            park.GONotice.AddComponent<Animator>();
            Btn(park.transform, "btnClose", park.OnClickClose);
            return park;
        }

        static activeSelectPanel ActiveSelect()
        {
            activeSelectPanel panel = Prefab<activeSelectPanel>("STRING_ACTIVE_SELECT_PANEL");
            // The active row's accept button already exists and is only wired; the row itself is
            // the panel's prefab.
            activeProty row = Prefab<activeProty>("activeProty");
            row.btnAccept.onClick.AddPersistentListener(row.onAcceptClick);
            panel.ASProty = row.gameObject;
            panel.ASScroll = Scroll(panel.transform, "Scroll/Content");
            Btn(panel.transform, "btnBack", panel.OnClickBack);
            return panel;
        }

        static careerSelectPanel CareerSelect()
        {
            careerSelectPanel panel = Prefab<careerSelectPanel>("STRING_CAREER_SELECT_PANEL");
            // Career and work rows are built by their own helpers and stored as GameObjects.
            panel.CSProty = CareerRow().gameObject;
            panel.workProty = WorkRow().gameObject;
            BoostProty boost = Prefab<BoostProty>("BoostProty");
            Btn(boost.transform, "btnShop", boost.OnClickShop);
            panel.BoostProty = boost.gameObject;
            SpecialItemProty special = Prefab<SpecialItemProty>("SpecialItemProty");
            // The special item's shop button is stored as a GameObject, while the boost's shop
            // button is only wired.
            special.btnShop = Btn(special.transform, "btnShop", special.OnClickShop).gameObject;
            panel.SpecialProty = special.gameObject;
            panel.CSScroll = Scroll(panel.transform, "Scroll/Content");
            Btn(panel.transform, "btnBack", panel.onClickBack);
            return panel;
        }

        static careerProty CareerRow()
        {
            careerProty row = Prefab<careerProty>("careerProty");
            // The caption sits on the accept button itself: the row reads it after hiding the button.
            row.btnAccept.gameObject.AddComponent<btnGray>();
            row.btnAccept.gameObject.AddComponent<Text>();
            row.btnAccept.onClick.AddPersistentListener(row.onAcceptClick);
            row.txtCondition = Prefab<Text>("txtCondition").gameObject;
            // The select, relate, multi and countdown parts all start hidden.
            row.imgSelect.gameObject.SetActive(false);
            row.imgRelate.gameObject.SetActive(false);
            row.goMuilt.SetActive(false);
            row.CountDown.SetActive(false);
            // The lesson boost button shows only on a boostable lesson row.
            SpecialVideoButton boost = Get<SpecialVideoButton>(row, "btnVideoBoost");
            boost.gameObject.SetActive(false);
            // If mVideoType is an enum, Set turns the 1 into the enum member with value 1 through
            // Enum.ToObject.
            Set(boost, "mVideoType", 1);
            // Get reads the boost's private btnVideo field, and its Button object gets a btnGray.
            Get<Button>(boost, "btnVideo").gameObject.AddComponent<btnGray>();
            return row;
        }

        static WorkProty WorkRow()
        {
            WorkProty row = Prefab<WorkProty>("WorkProty");
            // The accept button carries its own Text, as the career row's does.
            row.btnAccept.gameObject.AddComponent<Text>();
            row.btnAccept.onClick.AddPersistentListener(row.OnAcceptClick);
            row.imgSelect.gameObject.SetActive(false);
            WorkCDProty condition = Prefab<WorkCDProty>("WorkCDProty");
            // The condition text is on the condition object itself, not on a child.
            condition.txtCondition = condition.gameObject.AddComponent<Text>();
            row.CDProty = condition.gameObject;
            // CDScroll is a direct child with a vertical layout, and condition rows go under it.
            row.CDScroll = Scroll(row.transform, "CDScroll");
            return row;
        }

        static PanelExtra Extra()
        {
            PanelExtra extra = Prefab<PanelExtra>("PanelExtra");
            // Passing null to Setting takes its in-game branch, so this settings panel has no
            // start menu.
            extra._panelSetting = Setting(Host.Prefab("PanelSetting"), null).gameObject;
            Btn(extra.transform, "btnSetting", extra.OnClickSetting);
            Btn(extra.transform, "btnExit", extra.OnClickExit);
            Btn(extra.transform, "btnBack", extra.OnClickBack);
            return extra;
        }

        static PanelBuff BuffPanel()
        {
            PanelBuff panel = Prefab<PanelBuff>("PanelBuff");
            BuffProty row = Prefab<BuffProty>("BuffProty");
            // Both buff buttons are gray-capable, and each row receives their btnGray components
            // by private name.
            Set(row, "btnCoin", Btn(row.transform, "btnCoin", row.OnClickCoin, true).GetComponent<btnGray>());
            Set(row, "btnVideo", Btn(row.transform, "btnVideo", row.OnClickVideo, true).GetComponent<btnGray>());
            Set(panel, "buffProty", row.gameObject);
            Btn(panel.transform, "btnBack", panel.OnClickBack);
            return panel;
        }

        static PanelLottery LotteryPanel()
        {
            PanelLottery panel = Prefab<PanelLottery>("PanelLottery");
            // The lottery shows seven item captions, txtItem0 to txtItem6.
            Set(panel, "txtItems", Many<Text>(panel.transform, "txtItem", 7));
            Set(panel, "btnCoin", Btn(panel.transform, "btnCoin", panel.OnClickCoin, true).GetComponent<btnGray>());
            Set(panel, "btnVideo", Btn(panel.transform, "btnVideo", panel.OnClickVideo, true).GetComponent<btnGray>());
            Set(panel, "ManagerProty", Prefab<LotteryManager>("LotteryManager").gameObject);
            Btn(panel.transform, "btnClose", panel.OnClickClose);
            return panel;
        }

        static PanelPromotion Promotion()
        {
            PanelPromotion panel = Prefab<PanelPromotion>("PanelPromotion");
            Btn(panel.transform, "btnBuy", panel.OnClickBuy);
            Btn(panel.transform, "btnClose", panel.OnClickClose);
            return panel;
        }

        static shopPanel Shop()
        {
            shopPanel shop = Prefab<shopPanel>("PanelShop");
            shopItem item = Prefab<shopItem>("shopItem");
            Btn(item.transform, "btnBuy", item.OnClickBuy);
            shop.ItemProty = item.gameObject;
            Btn(shop.transform, "btnBack", shop.OnClickBack);
            return shop;
        }

        /// <summary>The sign-in panel: one cell per day 1..7, the video button and Receive.</summary>
        static PanelSignIn SignIn()
        {
            PanelSignIn panel = Prefab<PanelSignIn>("PanelSignIn");
            // Day runs 1 to 7, so the cells are Days/day1 to Days/day7, each with Days set to its
            // own number.
            for (int day = 1; day <= 7; day++)
            {
                SignInItem item = Add<SignInItem>(panel.transform, "Days/day" + day);
                item.Days = day;
                // imgSelect gets an Image, then both markers are hidden.
                item.imgSelect.AddComponent<Image>();
                item.imgSelect.SetActive(false);
                item.imgCurrent.SetActive(false);
            }
            Button video = Btn(panel.transform, "btnVideo", true);
            Set(video.gameObject.AddComponent<BtnVideoSign>(), "btn", video.GetComponent<btnGray>());
            // Program's Tap calls PanelSignIn.Instance.OnClickGetReward directly, which is the
            // same handler as the Receive button.
            panel.TxtReceive = Label(Btn(panel.transform, "btnReceive", panel.OnClickGetReward));
            Btn(panel.transform, "btnBack", panel.OnClickBack);
            return panel;
        }

        static GameObject TutorialStep(int index, bool isHud, string meskName)
        {
            // The index picks the prefab, so index 1 loads TutorialStep1.
            TutorialProty step = Prefab<TutorialProty>("TutorialStep" + index);
            step.Index = index;
            step.IsHud = isHud;
            step.MeskName = meskName;
            // Each step shows two rank captions, txtRank0 and txtRank1.
            step.txtRanks = Many<Text>(step.transform, "txtRank", 2);
            // Program's Tap calls OnClickSkip on the TUTORIAL_PANEL object it finds, the same
            // handler as btnSkip.
            step.txtSkip = Label(Btn(step.transform, "btnSkip", step.OnClickSkip));
            step.txtButton = Label(Btn(step.transform, "btnNext", step.OnClickPanel));
            return step.gameObject;
        }

        static PanelPurchaseStock PurchaseStock()
        {
            PanelPurchaseStock panel = Prefab<PanelPurchaseStock>("PanelPurchaseStock");
            Transform t = panel.transform;
            // The tutorial clones Plus, Max and Confirm and relies on their persistent calls.
            Set(panel, "btnPlus", Btn(t, "btnPlus", panel.OnClickPlus));
            Set(panel, "btnMax", Btn(t, "btnMax", panel.OnClickMax));
            // The confirm button's field is spelled btnComfirm on the panel, while the child
            // object is named btnConfirm.
            Set(panel, "btnComfirm", Btn(t, "btnConfirm", panel.OnClickConfirm));
            Btn(t, "btnMinus", panel.OnClickMinus);
            Btn(t, "btnClose", panel.OnClickClose);
            // ImgTutorial is read from the panel's private field and hidden.
            Get<GameObject>(panel, "ImgTutorial").SetActive(false);
            Set(panel, "HandProty", Prefab<Image>("Hand").gameObject);
            return panel;
        }

        static BlackJackHand Hand(Transform parent, string name, bool isBanker)
        {
            // The hand is a named child of the given panel; its point text sits at Point/txtPoint,
            // and bust points show in red.
            BlackJackHand hand = Add<BlackJackHand>(parent, name);
            hand.IsBanker = isBanker;
            Set(hand, "txtPoint", Add<Text>(hand.transform, "Point/txtPoint"));
            Set(hand, "BustColor", Color.red);
            return hand;
        }

        /// <summary>A select tile: button, icon and label.</summary>
        static RectTransform Tile(Transform parent, string name, UnityAction click, out Image icon, out Text label)
        {
            // The tile's click goes to the given handler, its icon is a child named icon and its
            // label is the Text from Btn.
            Button tile = Btn(parent, name, click);
            icon = Add<Image>(tile.transform, "icon");
            label = Label(tile);
            return Rect(tile);
        }
        #endregion

        #region Helpers
        static GameObject Root(string name)
        {
            // Every root object is created with no parent.
            return new GameObject(name);
        }

        /// <summary>The object at `path` under `parent`, each missing step created.</summary>
        static GameObject Go(Transform parent, string path, bool active = true)
        {
            // Each step reuses an existing child of that name or creates one, so calling Go twice
            // on the same path gives the same object.
            foreach (string name in path.Split('/'))
            {
                Transform child = parent.Find(name);
                if (child == null)
                {
                    child = new GameObject(name).transform;
                    // SetParent with false keeps the new child's local position, rotation and
                    // scale as they are.
                    child.SetParent(parent, false);
                }
                parent = child;
            }
            // Only the last object on the path gets the active flag; the steps created on the way
            // stay in their new state.
            parent.gameObject.SetActive(active);
            return parent.gameObject;
        }

        static T Add<T>(Transform parent, string path, bool active = true) where T : Component
        {
            // The component goes on the last object of the path, and active applies to that object
            // too.
            return Go(parent, path, active).AddComponent<T>();
        }

        static T Prefab<T>(string name) where T : Component
        {
            // The component is added to the object that Host.Prefab returns for that name.
            return Host.Prefab(name).AddComponent<T>();
        }

        /// <summary>A button with its image and a "Text" label; `gray` adds btnGray.</summary>
        static Button Btn(Transform parent, string path, bool gray = false)
        {
            GameObject go = Go(parent, path);
            // The Image is added before the Button, and btnGray only when gray is true.
            go.AddComponent<Image>();
            Button button = go.AddComponent<Button>();
            if (gray)
            {
                go.AddComponent<btnGray>();
            }
            // Label later relies on this child named Text.
            Add<Text>(go.transform, "Text");
            return button;
        }

        /// <summary>A button whose inspector onClick calls `click`.</summary>
        static Button Btn(Transform parent, string path, UnityAction click, bool gray = false)
        {
            Button button = Btn(parent, path, gray);
            // The listener is added through AddPersistentListener, the form the tutorials later
            // disable or copy from cloned buttons.
            button.onClick.AddPersistentListener(click);
            return button;
        }

        /// <summary>A button whose inspector onClick calls target.method(arg).</summary>
        static Button Btn(Transform parent, string path, Object target, string method, int arg, bool gray = false)
        {
            Button button = Btn(parent, path, gray);
            // The int argument lives on the IntClick component of the button, and its Click is
            // what onClick calls.
            IntClick click = button.gameObject.AddComponent<IntClick>();
            click.Target = target;
            click.Method = method;
            click.Arg = arg;
            button.onClick.AddPersistentListener(click.Click);
            return button;
        }

        static Text Label(Component button)
        {
            // This works only on objects that have a child named Text, such as buttons made by
            // Btn.
            return button.transform.Find("Text").GetComponent<Text>();
        }

        static Transform Scroll(Transform parent, string path)
        {
            // The returned transform is the content parent; rows added under it are laid out by
            // its VerticalLayoutGroup.
            return Add<VerticalLayoutGroup>(parent, path).transform;
        }

        static RectTransform Rect(Component c)
        {
            return c.GetComponent<RectTransform>();
        }

        static RectTransform Rect(GameObject go)
        {
            return go.GetComponent<RectTransform>();
        }

        /// <summary>`count` children name0, name1, … carrying T.</summary>
        static T[] Many<T>(Transform parent, string name, int count) where T : Component
        {
            // The children are named name plus index, for example dice0, dice1 and dice2 when
            // count is 3.
            T[] items = new T[count];
            for (int i = 0; i < count; i++)
            {
                items[i] = Add<T>(parent, name + i);
            }
            return items;
        }

        static Sprite[] Sprites(string path, int count)
        {
            Sprite[] sprites = new Sprite[count];
            for (int i = 0; i < count; i++)
            {
                // Sprites are loaded by path plus index, so path "careerEvent/icon" with count 6
                // loads icon0 to icon5.
                sprites[i] = Resources.Load<Sprite>(path + i);
            }
            return sprites;
        }

        /// <summary>
        /// These flags find public and non-public instance fields, but a private field declared
        /// only on a base type is not returned by GetField on the derived type.
        /// </summary>
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Sets a serialized field, private ones included, as the inspector does.</summary>
        static void Set(object owner, string field, object value)
        {
            // GetField returns null for a name it cannot find, so a misspelled field makes the
            // next line throw a NullReferenceException.
            FieldInfo f = owner.GetType().GetField(field, Fields);
            // Enum fields take an int value through Enum.ToObject; every other field gets the
            // value as it is.
            f.SetValue(owner, f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, value) : value);
        }

        static T Get<T>(object owner, string field)
        {
            // The cast to T throws InvalidCastException when the field's value is not a T.
            return (T)owner.GetType().GetField(field, Fields).GetValue(owner);
        }
        #endregion
    }

    /// <summary>An inspector onClick entry with an int argument, which AddPersistentListener cannot hold.</summary>
    public class IntClick : MonoBehaviour
    {
        /// <summary>
        /// Target is the object that receives the call, Method is its public method's name, and Arg
        /// is the only argument passed.
        /// </summary>
        public Object Target;
        public string Method;
        public int Arg;

        /// <summary>
        /// GetMethod finds public methods by name only and throws an AmbiguousMatchException if the
        /// name is overloaded. DoNotWrapExceptions lets an exception from the handler come through
        /// as itself rather than inside a TargetInvocationException.
        /// </summary>
        public void Click()
        {
            Target.GetType().GetMethod(Method).Invoke(Target, BindingFlags.DoNotWrapExceptions, null, new object[] { Arg }, null);
        }
    }
}
