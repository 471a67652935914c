/*
 * Runs a turn-based building-company game from one shared instance that holds the workers,
 * projects, queued actions and resource counters. Each frame, Update passes input only to the menu
 * or manager that matches State, and Draw paints the background, the panels for that state and
 * then the foreground. Menu choices arrive as MenuItem action/data string pairs. HandleMenuResults
 * turns them into spent action points and money, queued actions, state or menu changes, and the
 * end-of-turn sequence that runs the queue, advances projects, applies upkeep and queues outcome
 * events. Initialize and LoadContent must both run before the first Update or Draw, because those
 * read the lists, menus, frames and textures they create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TalmeLix;
using Color = Microsoft.Xna.Framework.Graphics.Color;

namespace SynoNex
{
    /// <summary>
    /// Singleton: the private constructor leaves Get as the only way to obtain an instance, so
    /// every caller shares the same game state.
    /// </summary>
    public class DHICompany
    {
        /// <summary>
        /// Created on the first call to Get and kept for the life of the program.
        /// </summary>
        private static DHICompany Self = null;

        // --- Constants
        public static float ProjectsLeft = 32;
        public static float ProjectsTop = 24;
        public static float ProjectSpacingX = 192;
        public static float ProjectSpacingY = 256;
        /// <summary>
        /// Projects are laid out in rows of this many. For example, the project at list index 5
        /// lands in column 1, row 1, at (32 + 192, 24 + 256) = (224, 280).
        /// </summary>
        public static int NumProjectsWide = 4;
        public static float WorkerOffsetX = 32;
        public static float WorkerOffsetY = 48;
        public static float WorkerProjOffsetX = 16;
        public static float WorkerProjOffsetY = 192;
        public static float WorkerSpacingX = 48;
        public static int MaxProjects = 8;
        /// <summary>
        /// At most this many workers are drawn in the worker frame; any slots left over are drawn
        /// as empty placeholders.
        /// </summary>
        public static int IdleWorkerSlots = 6;
        public static int WorkersPerProject = 3;
        public static float SummaryOffsetX = 288;
        public static float SummaryOffsetY = 184;
        public static float EventOffsetX = 24;
        public static float EventOffsetY = 40;
        public static float EventSpacing = 24;
        /// <summary>
        /// Top-left position of the winner texture on the ending screen.
        /// </summary>
        public static float WinnerOffsetX = 360;
        public static float WinnerOffsetY = 40;

        // --- Enums
        public enum States
        {
            /// <summary>
            /// ChangeState casts menu data integers straight to these values, so their order is the
            /// numbering the menu data uses: 0 is the main menu through 6 for the loser screen.
            /// Reordering them changes what existing data means.
            /// </summary>
            STATE_MAINMENU,
            STATE_NOTEPAD,
            STATE_MANAGING,
            STATE_SUBMENU,
            STATE_EVENTS,
            STATE_WINNER,
            STATE_LOSER,
        };

        // Gameplay
        public List<DHIWorker> WorkerList;
        /// <summary>
        /// List order fixes both each project's on-screen slot and the index k written into
        /// VisitAction and TalkAction data when those menus are filled.
        /// </summary>
        public List<DHIProject> ProjectList;

        public List<DHIAction> ActionList;
        /// <summary>
        /// Holds actions bought this turn. Their costs are paid when they are queued; they are
        /// listed on the notepad and run, then cleared, at EndTurn.
        /// </summary>
        public List<DHIAction> ActionQueue;
        /// <summary>
        /// End-of-turn outcome messages are appended here.
        /// </summary>
        public List<DHIEvent> EventQueue;


        /// <summary>
        /// May go negative through upkeep or action costs; any value below zero counts as lost.
        /// </summary>
        public int Moneys;
        /// <summary>
        /// Refilled to MaxActionPoints at the start of each EndTurn.
        /// </summary>
        public int ActionPoints;
        public int MaxActionPoints;
        /// <summary>
        /// Added to Moneys once per turn, so a negative value drains money.
        /// </summary>
        public int Upkeep;
        public int TownHouses;
        /// <summary>
        /// Incremented once per EndTurn; the ending screen reports an age of 20 + Turn.
        /// </summary>
        public int Turn;
        /// <summary>
        /// Win thresholds; reaching either this money level or VictoryTownhouses counts as a win.
        /// </summary>
        public int VictoryMoneys;
        public int VictoryTownhouses;

        /// <summary>
        /// Non-null while a submenu is open. It is drawn over the panels and supplies the text for
        /// the info panel in place of the notepad.
        /// </summary>
        public Menu CurrentMenu;
        public States State;

        public WorkerManager WorkMgr;
        public EventManager EventMgr;

        // --- Drawing
        Texture2D Background;
        Texture2D Foreground;
        Texture2D InfoTex;
        public Texture2D WorkerSlot;
        public Vector2 NotepadPos;
        Texture2D NotepadTex;
        Texture2D WinnerTex;

        // List of menus
        Menu Notepad;
        Menu TitleMenu;
        Menu MainMenu;
        Menu WinningMenu;
        Menu LoosingMenu;

        // --- Fonts
        public SpriteFont SmallFont;
        public SpriteFont LargeFont;

        // --- Icons
        public Texture2D TokenTime;
        public Texture2D TokenWork;
        public Texture2D TokenMoney;
        public Texture2D TokenSatisfaction;
        public Texture2D TokenHouse;

        /// <summary>
        /// Looked up by name from the loaded menu XML; the worker, info and resource panels
        /// position themselves from these rectangles.
        /// </summary>
        public GUIFrame WorkerFrame;
        public GUIFrame InfoFrame;
        public GUIFrame ResourceFrame;
        public GUIFrame ProjectFrame;

        /// <summary>
        /// Scratch position shared by the drawing helpers. Each helper sets it before use, though
        /// DrawInfo carries it on from its title text.
        /// </summary>
        Vector2 Dest;
        /// <summary>
        /// Projects queued for removal by RemoveProject, removed in one step during EndTurn.
        /// </summary>
        List<DHIProject> RemoveList;

        private DHICompany() { }

        /// <summary>
        /// Lazily creates the single instance; it has no state until Initialize runs.
        /// </summary>
        public static DHICompany Get()
        {
            if (Self == null)
            {
                Self = new DHICompany();
            }
            return Self;
        }

        // -----------------------------------
        //          Core Functionality
        // -----------------------------------

        public void Initialize()
        {
            // Creates fresh lists and managers, so calling Initialize again throws away all game
            // state.
            WorkerList = new List<DHIWorker>();
            ProjectList = new List<DHIProject>();
            ActionList = new List<DHIAction>();
            ActionQueue = new List<DHIAction>();
            EventQueue = new List<DHIEvent>();


            WorkMgr = new WorkerManager();
            EventMgr = new EventManager();

            RemoveList = new List<DHIProject>();

            GameParameters.InitializeGameParams();
        }

        public void LoadContent()
        {
            MenuManager.Get().LoadContent(BuilderGame.Cont, BuilderGame.Graphics.GraphicsDevice);
            ResourceCollector.Get().LoadContent(BuilderGame.Cont, BuilderGame.Graphics.GraphicsDevice);
            // The menu file must be loaded before any GetMenu or GetFrame lookup below, and the
            // names used here must match those defined in that file.
            MenuManager.Get().LoadMenus("Content\\Menu\\MainMenu.xml");
            Notepad = MenuManager.Get().GetMenu("Notepad");
            WorkerFrame = MenuManager.Get().GetFrame("WorkerFrame");
            InfoFrame = MenuManager.Get().GetFrame("InfoFrame");
            ResourceFrame = MenuManager.Get().GetFrame("ResourcesFrame");
            ProjectFrame = MenuManager.Get().GetFrame("Project1Frame");

            TitleMenu = MenuManager.Get().GetMenu("TitleMenu");
            MainMenu = MenuManager.Get().GetMenu("MainMenu");
            WinningMenu = MenuManager.Get().GetMenu("WinningMenu");
            LoosingMenu = MenuManager.Get().GetMenu("LoosingMenu");
            
            Background = BuilderGame.Cont.Load<Texture2D>("Background");
            Foreground = BuilderGame.Cont.Load<Texture2D>("Foreground");
            NotepadTex = BuilderGame.Cont.Load<Texture2D>("Notepad");
            WinnerTex = BuilderGame.Cont.Load<Texture2D>("Winner");
            SmallFont = BuilderGame.Cont.Load<SpriteFont>(@"Menu\Lindsey12Font");
            LargeFont = BuilderGame.Cont.Load<SpriteFont>(@"Menu\Lindsey18Font");
            TokenHouse = BuilderGame.Cont.Load<Texture2D>("TokenHouse");
            TokenMoney= BuilderGame.Cont.Load<Texture2D>("TokenMoney");
            TokenSatisfaction= BuilderGame.Cont.Load<Texture2D>("TokenSatisfaction");
            TokenTime= BuilderGame.Cont.Load<Texture2D>("TokenTime");
            TokenWork = BuilderGame.Cont.Load<Texture2D>("TokenWork");
            InfoTex = BuilderGame.Cont.Load<Texture2D>("Info");
            WorkerSlot = BuilderGame.Cont.Load<Texture2D>("WorkerSlot");
        }

        /// <summary>
        /// Advances every project once without flushing RemoveList or changing resources; EndTurn
        /// runs the same loop inline.
        /// </summary>
        public void TakeTurn()
        {
            // --- Project actions
            foreach (DHIProject proj in ProjectList)
            {
                proj.TakeTurn();
            }
        }

        /// <summary>
        /// Only the menu or manager for the current State gets input this frame. A non-null
        /// MenuItem means the player made a selection, which HandleMenuResults turns into actions.
        /// The managing and event states delegate all handling to their managers.
        /// </summary>
        public void Update(GameTime time)
        {
            if (State == States.STATE_MAINMENU)
            {
                MenuItem item = MainMenu.Update(time);
                if (item != null)
                {
                    HandleMenuResults(item, time);
                    return;
                }
            }
            else if (State == States.STATE_NOTEPAD)
            {
                MenuItem item = Notepad.Update(time);
                if (item != null)
                {
                    HandleMenuResults(item, time);
                    return;
                }
            }
            else if (State == States.STATE_SUBMENU)
            {
                // In the submenu state with no CurrentMenu set, the frame does nothing.
                if (CurrentMenu != null)
                {
                    MenuItem item = CurrentMenu.Update(time);
                    if (item != null)
                    {
                        HandleMenuResults(item, time);
                        return;
                    }
                }
            }
            else if (State == States.STATE_MANAGING)
            {
                WorkMgr.Update(time);
            }
            else if (State == States.STATE_EVENTS)
            {
                EventMgr.Update(time);
            }
            else if (State == States.STATE_WINNER)
            {
                MenuItem item = WinningMenu.Update(time);
                if (item != null)
                {
                    HandleMenuResults(item, time);
                    return;
                }
            }
            else if (State == States.STATE_LOSER)
            {
                MenuItem item = LoosingMenu.Update(time);
                if (item != null)
                {
                    HandleMenuResults(item, time);
                    return;
                }
            }
        }

        /// <summary>
        /// Draw order is paint order: background, then panels for the state, then foreground on
        /// top. Each helper opens and closes its own sprite batch.
        /// </summary>
        public void Draw(GameTime time)
        {
            // --- Draw background
            BuilderGame.Batch.Begin();
            BuilderGame.Batch.Draw(Background, Vector2.Zero, Color.White);
            BuilderGame.Batch.End();

            // The main menu and the two ending states replace the gameplay panels entirely; every
            // other state shows the notepad, projects, workers, info and resources.
            if (State == States.STATE_MAINMENU)
            {
                DrawMainMenu(time);
            }
            else if (State != States.STATE_WINNER && State != States.STATE_LOSER)
            {
                DrawNotepad(time);
                DrawProjects(time);
                DrawWorkers(time);
                DrawInfo(time);
                DrawResources(time);

                // The open submenu is drawn above the panels but below the managing or event
                // overlays.
                if (CurrentMenu != null)
                {
                    CurrentMenu.Draw(time);
                }

                // --- Manage menu
                if (State == States.STATE_MANAGING)
                {
                    WorkMgr.Draw(time);
                }
                // --- Events
                if (State == States.STATE_EVENTS)
                {
                    EventMgr.Draw(time);
                }
            }
            else
            {
                DrawEnding(time);
            }

            // --- Draw foreground
            BuilderGame.Batch.Begin();
            BuilderGame.Batch.Draw(Foreground, Vector2.Zero, Color.White);
            BuilderGame.Batch.End();
        }

        private void DrawMainMenu(GameTime time)
        {
            TitleMenu.Draw(time);
            MainMenu.Draw(time);
        }

        /// <summary>
        /// The to-do list starts 352 px below the notepad's top and steps 20 px per queued action,
        /// so a third action sits at +392. The Notepad menu is drawn after the batch ends, which
        /// puts it on top.
        /// </summary>
        private void DrawNotepad(GameTime time)
        {
            // --- Draw background
            BuilderGame.Batch.Begin();
            BuilderGame.Batch.Draw(NotepadTex, NotepadPos, Color.White);
            
            // Title
            Dest.X = NotepadPos.X + 24;
            Dest.Y = NotepadPos.Y + 48;
            BuilderGame.Batch.DrawString(LargeFont, "Choices: ", Dest, Color.DarkBlue);

            Dest.X = NotepadPos.X + 24;
            Dest.Y = NotepadPos.Y + 320;
            BuilderGame.Batch.DrawString(LargeFont, "To Do List: ", Dest, Color.DarkBlue);
            Dest.X = NotepadPos.X + 32;
            Dest.Y = NotepadPos.Y + 352;

            foreach (DHIAction act in ActionQueue)
            {
                BuilderGame.Batch.DrawString(SmallFont, act.Text, Dest, Color.Black);
                Dest.Y += 20;
            }
            
            BuilderGame.Batch.End();

            Notepad.Draw(time);
        }

        /// <summary>
        /// Positions are recomputed from list order every frame, so removing a project shifts every
        /// later one into the freed slot.
        /// </summary>
        private void DrawProjects(GameTime time)
        {
            Vector2 pos;
            pos.X = ProjectsLeft;
            pos.Y = ProjectsTop;

            int i = 0;
            foreach (DHIProject proj in ProjectList)
            {
                // Column is the index mod NumProjectsWide and row is the index divided by it; with
                // 4 wide, index 6 gives column 2, row 1.
                proj.Pos.X = pos.X + (i % NumProjectsWide) * ProjectSpacingX;
                proj.Pos.Y = pos.Y + (i / NumProjectsWide) * ProjectSpacingY;
                i++;
                proj.Draw(time);
            }
        }

        /// <summary>
        /// The title bar sits 8 px up and left of the frame corner, and the text sits 12 px further
        /// in.
        /// </summary>
        private void DrawWorkers(GameTime time)
        {
            // --- Draw titlebar
            Dest.X = WorkerFrame.Rect.Left - 8;
            Dest.Y = WorkerFrame.Rect.Top - 8;
            BuilderGame.Batch.Begin();
            BuilderGame.Batch.Draw(InfoTex, Dest, Color.White);
            Dest.X += 12;
            Dest.Y += 12;
            BuilderGame.Batch.DrawString(LargeFont, "Workers", Dest, Color.DarkBlue);
            BuilderGame.Batch.End();

            Dest.X = WorkerFrame.Rect.Left + WorkerOffsetX;
            Dest.Y = WorkerFrame.Rect.Top + WorkerOffsetY;
            int i = 0;

            // --- Draw idle workers
            foreach (DHIWorker worker in WorkerList)
            {
                // Only the first IdleWorkerSlots entries of WorkerList get a position and are
                // drawn; any beyond that are skipped.
                if (i >= IdleWorkerSlots)
                {
                    break;
                }

                worker.Pos = Dest;
                worker.Draw(time);
                Dest.X += WorkerSpacingX;
                i++;
            }

            // Fills the remaining slots from where the workers stopped. With 4 workers, 2 empty
            // slot textures follow at the same spacing.
            BuilderGame.Batch.Begin();
            // --- Draw empty slots
            for (int s = i; s < IdleWorkerSlots; s++)
            {
                BuilderGame.Batch.Draw(WorkerSlot, Dest, Color.White);
                Dest.X += WorkerSpacingX;
            }
            BuilderGame.Batch.End();
        }

        /// <summary>
        /// Shows the description of the open submenu, or of the notepad when none is open, below a
        /// title bar.
        /// </summary>
        private void DrawInfo(GameTime time)
        {
            // --- Draw titlebar
            Dest.X = InfoFrame.Rect.Left - 8;
            Dest.Y = InfoFrame.Rect.Top - 8;
            BuilderGame.Batch.Begin();
            BuilderGame.Batch.Draw(InfoTex, Dest, Color.White);
            Dest.X += 12;
            Dest.Y += 12;
            BuilderGame.Batch.DrawString(LargeFont, "Info", Dest, Color.DarkBlue);
            BuilderGame.Batch.End();

            string info = "";
            if (CurrentMenu != null)
            {
                info = CurrentMenu.GetDescription();
            }
            else
            {
                info = Notepad.GetDescription();
            }
            // An empty description draws only the title bar.
            if (info == "")
                return;

            // --- Draw info body
            int n = info.IndexOf('\n');

            // The body starts 32 px right of and 40 px below the title text.
            Dest.X += 32;
            Dest.Y += 40;

            string line;

            // Splits on newline characters and draws one line every 20 px. For example, "A\nB"
            // draws A at the start position and B 20 px lower; the text after the last newline is
            // drawn after the loop.
            while (n != -1)
            {
                line = info.Substring(0, n);
                info = info.Substring(n + 1);
                this.DrawStringWithTokens(line, Dest, Color.DarkBlue);
                Dest.Y += 20;
                n = info.IndexOf('\n');
            }
            this.DrawStringWithTokens(info, Dest, Color.DarkBlue);
        }

        /// <summary>
        /// Draws everything inside one batch. The first row shows the time token with
        /// "ActionPoints/Max", the row 32 px lower shows money with "Moneys (Upkeep)", and the
        /// house count sits to the right.
        /// </summary>
        private void DrawResources(GameTime time)
        {
            // --- Draw background
            BuilderGame.Batch.Begin();

            //--- Draw titlebar
            Dest.X = ResourceFrame.Rect.Left - 8;
            Dest.Y = ResourceFrame.Rect.Top - 8;
            BuilderGame.Batch.Draw(InfoTex, Dest, Color.White);
            Dest.X += 12;
            Dest.Y += 12;
            BuilderGame.Batch.DrawString(LargeFont, "Resources", Dest, Color.DarkBlue);

            Dest.X = ResourceFrame.Rect.Left + 32;
            Dest.Y = ResourceFrame.Rect.Top + 40;
            BuilderGame.Batch.Draw(TokenTime, Dest, Color.White);
            Dest.Y += 32;
            BuilderGame.Batch.Draw(TokenMoney, Dest, Color.White);
            Dest.Y -= 32;

            // --- Draw stats
            Dest.X += 32;
            // With 2 points left of 3, this shows "2/3".
            BuilderGame.Batch.DrawString(LargeFont, ActionPoints.ToString() + "/" + MaxActionPoints.ToString(), Dest, Color.DarkRed);
            Dest.Y += 32;
            BuilderGame.Batch.DrawString(LargeFont, Moneys.ToString() + " (" + Upkeep.ToString() + ")",Dest, Color.DarkGreen);
            // Moves 128 px right of the stat column and back up to the first row for the house
            // token and count.
            Dest.X += 128;
            Dest.Y -= 32;

            BuilderGame.Batch.Draw(TokenHouse, Dest, Color.White);
            Dest.X += 32;
            BuilderGame.Batch.DrawString(LargeFont, TownHouses.ToString(), Dest, Color.DarkOrange);

            BuilderGame.Batch.End();
        }

        /// <summary>
        /// The screen is chosen by HasWon, not by which of the two ending states is active.
        /// </summary>
        private void DrawEnding(GameTime time)
        {
            if (HasWon())
            {
                BuilderGame.Batch.Begin();
                Dest.X = WinnerOffsetX;
                Dest.Y = WinnerOffsetY;
                BuilderGame.Batch.Draw(WinnerTex, Dest, Color.White);
                BuilderGame.Batch.End();

                // Overwrites the first winning-menu item every frame; after 5 turns it reads age
                // 25.
                string text = "Congratulations, you retired at the age of " + (20 + Turn).ToString();
                MenuItem item = WinningMenu.GetItem(0);
                item.Text = text;
            
                WinningMenu.Draw(time);
            }
            else
            {
                LoosingMenu.Draw(time);
            }
        }

        // --- Draws a string, using certain gameparecters as replacements for text
        public void DrawStringWithTokens(string input, Vector2 pos, Color color)
        {
            // Replaces each bracketed letter with five spaces and draws the matching token texture
            // over that gap, then draws the whole line once in SmallFont.
            BuilderGame.Batch.Begin();

            string text = input;
            int n = text.IndexOf('[');
            while (n != -1)
            {
                // Tokens must be well formed: the first ']' in the text has to close the first
                // '[', and each pass removes one pair.
                int k = text.IndexOf(']');
                string replace = text.Substring(n + 1, k - n - 1);

                // Remove the part in brackets, and insert spaces to make room for the image
                text = text.Remove(n, k - n + 1);
                // For example, "Cost [M] 5" becomes "Cost      5", with the three characters "[M]"
                // swapped for five spaces.
                text = text.Insert(n, "     ");

                Texture2D tex = null;
                // A letter other than M, S, T, W or H leaves only the spaces and draws no texture.
                if (replace == "M")
                    tex = this.TokenMoney;
                else if (replace == "S")
                    tex = this.TokenSatisfaction;
                else if (replace == "T")
                    tex = this.TokenTime;
                else if (replace == "W")
                    tex = this.TokenWork;
                else if (replace == "H")
                    tex = this.TokenHouse;
                
                // Draw the texture
                if (tex != null)
                {
                    string substr = text.Substring(0, n);
                    // The x offset is the measured width of the text before the gap, so the token
                    // starts where the spaces begin.
                    Vector2 tokenPos = this.SmallFont.MeasureString(substr);

                    tokenPos.X = (int)(pos.X + tokenPos.X);
                    // Centres the texture vertically on the font's line height and casts both
                    // coordinates to whole pixels.
                    tokenPos.Y = (int)(pos.Y + (tokenPos.Y - tex.Height) / 2);

                    BuilderGame.Batch.Draw(tex, tokenPos, Color.White);
                }

                n = text.IndexOf('[');
            }

            // Draw the text
            BuilderGame.Batch.DrawString(this.SmallFont, text, pos, color);

            BuilderGame.Batch.End();
        }


        // --- Logic Functions
        void HandleMenuResults(MenuItem item, GameTime time)
        {
            // --- Handle all the actions
            for (int i = 0; i < item.Actions.Count; i++)
            {
                // Actions and Datas are parallel lists read by the same index, so Datas needs at
                // least as many entries as Actions. Entries run in order, which lets one item
                // chain steps such as QueueAction followed by Break.
                string action = item.Actions[i];
                string data = item.Datas[i];

                // Only ActionPoints is checked here; MoneyCost is subtracted whatever it does to
                // Moneys. QueueAction, by contrast, requires both to be covered.
                if (action == "ManageAction")
                {
                    ManageAction act = new ManageAction();
                    if (ActionPoints >= act.TimeCost)
                    {
                        ActionPoints -= act.TimeCost;
                        Moneys -= act.MoneyCost;
                        ActionQueue.Add(act);

                        WorkMgr.PreviousState.Reset();
                        WorkMgr.FireMode = false;
                        State = States.STATE_MANAGING;
                    }
                    else
                    {
                        SoundManager.Get().PlaySound("error2");
                    }
                }
                else if (action == "FireAction")
                {
                    FireAction act = new FireAction();
                    if (ActionPoints >= act.TimeCost)
                    {
                        ActionPoints -= act.TimeCost;
                        Moneys -= act.MoneyCost;
                        ActionQueue.Add(act);

                        WorkMgr.PreviousState.Reset();
                        // Managing and firing share STATE_MANAGING; FireMode tells the worker
                        // manager which one it is serving.
                        WorkMgr.FireMode = true;
                        State = States.STATE_MANAGING;
                    }
                    else
                    {
                        SoundManager.Get().PlaySound("error2");
                    }
                }
                else if (action == "EndTurn")
                {
                    // --- Go into event mode
                    State = States.STATE_EVENTS;
                    // End-turn order: the state has switched to events and points are refilled,
                    // then queued actions run in queue order and are cleared, projects advance,
                    // deferred removals are flushed, the turn counter rises, upkeep is applied and
                    // one outcome event may be queued.
                    ActionPoints = MaxActionPoints;

                    // --- Action/moves
                    foreach (DHIAction act in ActionQueue)
                    {
                        // The focus flag each action returns is not used here.
                        bool takeFocus;
                        act.Execute(out takeFocus);
                    }
                    ActionQueue.Clear();

                    // --- Project actions
                    foreach (DHIProject proj in ProjectList)
                    {
                        proj.TakeTurn();
                    }

                    // Removals wait until after the project loop, because removing from
                    // ProjectList while it is being iterated with foreach would throw.
                    foreach (DHIProject proj in RemoveList)
                    {
                        ProjectList.Remove(proj);
                    }
                    RemoveList.Clear();

                    Turn++;

                    Moneys += Upkeep;
                    // The checks are exclusive and in priority order: bankruptcy, then money
                    // victory, then house victory. For example, Moneys 10 with Upkeep -15 gives -5
                    // and only the bankrupt event.
                    if (Moneys < 0)
                    {
                        EventQueue.Add(new DHIEvent("You have gone bankrupt"));
                    }
                    else if (Moneys >= VictoryMoneys)
                    {
                        EventQueue.Add(new DHIEvent("You have earned enough [M] to retire"));
                    }
                    else if (TownHouses >= VictoryTownhouses)
                    {
                        EventQueue.Add(new DHIEvent("You have built enough [H] to retire"));
                    }

                    // --- Reset for user input
                    EventMgr.PreviousState.Reset();
                }
                else if (action == "Save")
                {
                    DataCollector.Get().SaveData();
                }
                else if (action == "Quit")
                {
                    BuilderGame.Game.Exit();
                }
                else if (action == "FillVisitMenu")
                {
                    // Rebuilds the visit menu from scratch, with one item per project. Each item
                    // queues "VisitAction:k" and then Breaks, so choosing it buys the visit and
                    // returns to the notepad.
                    Menu menu = MenuManager.Get().GetMenu("VisitMenu");
                    menu.Clear();

                    for (int k = 0; k < ProjectList.Count; k++)
                    {
                        DHIProject proj = ProjectList[k];

                        MenuItem titem = new MenuItem("Visit " + proj.Name, "QueueAction", "VisitAction:" + k.ToString());
                        titem.SelectY = MenuItem.LARGEST_SIZE;
                        titem.Actions.Add("Break");
                        titem.Datas.Add("");
                        titem.Description = "Add [W] +1 to a job and keep\nNeanderthols from making mistakes";

                        menu.AddItem(titem);
                    }

                    // With no projects, a single placeholder item that only Breaks keeps the menu
                    // from being empty.
                    if (ProjectList.Count == 0)
                    {
                        MenuItem titem = new MenuItem("Start a project first", "Break", "");
                        titem.SelectY = MenuItem.LARGEST_SIZE;
                        menu.AddItem(titem);
                    }

                    // Sets the size back to AUTOSIZE before AutoSize so the menu refits to the new
                    // items instead of keeping its old size.
                    Rectangle r = menu.Rect;
                    r.Width = MenuItem.AUTOSIZE;
                    r.Height = MenuItem.AUTOSIZE;
                    menu.Rect = r;

                    menu.AutoSize();
                }
                else if (action == "FillTalkMenu")
                {
                    // Lists only projects whose Type is exactly "Custom Home" or "High End Home".
                    // The data still uses the ProjectList index k, not the running count, so the
                    // action addresses the right project.
                    Menu menu = MenuManager.Get().GetMenu("TalkMenu");
                    menu.Clear();

                    int count = 0;
                    for (int k = 0; k < ProjectList.Count; k++)
                    {
                        DHIProject proj = ProjectList[k];

                        if (proj.Type == "Custom Home" || proj.Type == "High End Home")
                        {
                            MenuItem titem = new MenuItem("Talk to " + proj.Name + " homeowner",
                                "QueueAction", "TalkAction:" + k.ToString());

                            titem.SelectY = MenuItem.LARGEST_SIZE;
                            titem.Actions.Add("Break");
                            titem.Datas.Add("");
                            titem.Description = "Add [S] +2 to a job and keep\nthe homeowner from complaining";

                            menu.AddItem(titem);
                            count++;
                        }
                    }

                    if (count == 0)
                    {
                        MenuItem titem = new MenuItem("No homeowners yet", "Break", "");
                        titem.SelectY = MenuItem.LARGEST_SIZE;
                        menu.AddItem(titem);
                    }

                    Rectangle r = menu.Rect;
                    r.Width = MenuItem.AUTOSIZE;
                    r.Height = MenuItem.AUTOSIZE;
                    menu.Rect = r;

                    menu.AutoSize();
                }
                else if (action == "QueueAction")
                {
                    // Data must be "Type:Data", split at the first colon: "VisitAction:2" gives
                    // type "VisitAction" and data "2". An unknown type, or too few points or too
                    // little money, is ignored without a sound.
                    int index = data.IndexOf(':');
                    string actionType = data.Substring(0, index);
                    string actionData = data.Substring(index + 1);

                    DHIAction act = DHIAction.GetAction(actionType, actionData);
                    if (act != null)
                    {
                        if (ActionPoints >= act.TimeCost && Moneys >= act.MoneyCost)
                        {
                            ActionPoints -= act.TimeCost;
                            Moneys -= act.MoneyCost;
                            ActionQueue.Add(act);
                        }
                    }
                }
                else if (action == "ChangeState")
                {
                    // Data is the numeric state value; "2" selects STATE_MANAGING.
                    State = (States)Convert.ToInt32(data);
                }
                else if (action == "NewMenu" || action == "SubMenu")
                {
                    // NewMenu and SubMenu behave the same: they open the named menu as a submenu.
                    State = States.STATE_SUBMENU;
                    CurrentMenu = MenuManager.Get().GetMenu(data);
                }
                else if (action == "Break")
                {
                    // Closes any submenu and returns control to the notepad.
                    CurrentMenu = null;
                    State = States.STATE_NOTEPAD;
                }
                else if (action == "SetInt")
                {
                    // Data is "key:value" split at the first colon; the value must parse as an
                    // integer, or Convert.ToInt32 throws.
                    int idx = data.IndexOf(':');
                    string key = data.Substring(0, idx);
                    int val = Convert.ToInt32(data.Substring(idx + 1));
                    
                    DataCollector.Get().SetValue(key, val);
                }
                else if (action == "SetBool")
                {
                    // Convert.ToBoolean accepts "True" or "False" in any letter case and throws on
                    // anything else.
                    int idx = data.IndexOf(':');
                    string key = data.Substring(0, idx);
                    bool val = Convert.ToBoolean(data.Substring(idx + 1));

                    DataCollector.Get().SetValue(key, val);
                }
                else if (action == "SetString")
                {
                    // Only the first colon separates key from value, so the value may itself
                    // contain colons but the key cannot.
                    int idx = data.IndexOf(':');
                    string key = data.Substring(0, idx);
                    string val = data.Substring(idx + 1);

                    DataCollector.Get().SetValue(key, val);
                }

            }

        }

        /// <summary>
        /// Either threshold alone is enough; the screen is judged against the current Moneys and
        /// TownHouses.
        /// </summary>
        public bool HasWon()
        {
            return Moneys >= VictoryMoneys || TownHouses >= VictoryTownhouses;
        }

        public bool HasLost()
        {
            return Moneys < 0;
        }

        /// <summary>
        /// Removal is deferred until the next EndTurn flush, so the project stays listed and drawn
        /// until then.
        /// </summary>
        public void RemoveProject(DHIProject proj)
        {
            RemoveList.Add(proj);
        }

        /// <summary>
        /// Picks one sentence at random from the list and substitutes every "[R]" in it; the list
        /// must be non-empty for an index to exist.
        /// </summary>
        public static string PickAndReplace(List<string> list, string replace)
        {
            string sentence = list[BuilderGame.Rand.Next(list.Count)];
            sentence = sentence.Replace("[R]", replace);

            return sentence;
        }

    }
}
