using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace TalmeLix
{
    /// <summary>
    /// An item that shows up in a menu. Contains the text to show, and the action that should occur when it's chosen
    /// </summary>
    public class MenuItem
    {
        /// <summary>
        /// Sentinels shared by X, Y, SelectX and SelectY. As positions, -1 means auto-place and -2
        /// means center (Menu.EPos); as selection cells, -1 matches any cursor value and -2 asks
        /// Menu.AddItem for the next row (Menu.ESel).
        /// </summary>
        public const int AUTOSIZE = -1;
        public const int LARGEST_SIZE = -2;

        /// <summary>
        /// The text that should appear on this menu
        /// </summary>
        public string Text;
        
        /// <summary>
        /// What should happen when this menu item is chosen
        /// </summary>
        public List<String> Actions;

        /// <summary>
        /// What arguements should apply to this menu item
        /// </summary>
        public List<string> Datas;

        /// <summary>
        /// What this menu item does
        /// </summary>
        public string Description;

        public int X = AUTOSIZE;
        public int Y = AUTOSIZE;
        public int SelectX = AUTOSIZE;
        public int SelectY = AUTOSIZE;

        /// <summary>
        /// Empty means always choosable; otherwise this names a DataCollector bool that must be
        /// true, and a missing key reads as false.
        /// </summary>
        public string Lock;


      

        /// <summary>
        /// Constructs a single menu item 
        /// </summary>
        /// <param name="text">What to display on the menu</param>
        /// <param name="action">What action to take when chosen</param>
        /// <param name="data">What argument should be used with the action</param>
        public MenuItem(string text, string action, string data)
        {
            Text = text;
            Actions = new List<string>();
            Actions.Add(action);
            Datas = new List<string>();
            Datas.Add(data);
            Description = "";
            Lock = "";
        }
        /// <summary>
        /// Constructs a single menu item at the provided position
        /// </summary>   
        /// <param name="text">What to display on the menu</param>
        /// <param name="action">What action to take when chosen</param>
        /// <param name="data">What argument should be used with the action</param>
        /// <param name="x">The x position</param>
        /// <param name="y">The y position</param>
        public MenuItem(string text, string action, string data, int x, int y)
        {
            Text = text;
            X = x;
            Y = y;
            Actions = new List<string>();
            Actions.Add(action);
            Datas = new List<string>();
            Datas.Add(data);
            Description = "";
            Lock = "";
        }


        /// <summary>
        /// Constructs a single menu item at the provided position
        /// </summary>    
        /// <param name="text">What to display on the menu</param>
        /// <param name="action">What action to take when chosen</param>
        /// <param name="data">What argument should be used with the action</param>
        /// <param name="x">The x position</param>
        /// <param name="y">The y position</param>
        public MenuItem(string text, string action, string data, int x, int y, int selectX, int selectY)
        {
            Text = text;
            X = x;
            Y = y;
            SelectX = selectX;
            SelectY = selectY;
            Actions = new List<string>();
            Actions.Add(action);
            Datas = new List<string>();
            Datas.Add(data);
            Description = "";
            Lock = "";
        }

        /// <summary>
        /// Constructs a single menu item at the provided position
        /// </summary>    
        /// <param name="text">What to display on the menu</param>
        /// <param name="action">What action to take when chosen</param>
        /// <param name="data">What argument should be used with the action</param>
        public MenuItem(string text, string action, string data, string description, string lockName, int x, int y, int selectX, int selectY)
            : this(text, action, data, x, y, selectX, selectY)
        {
            Description = description;
            Lock = lockName;
        }
        /// <summary>
        /// Returns the rectangle that this item it in. 
        /// </summary>
        /// <param name="font">The font to use for this rectangle</param>
        /// <returns> The rectangle that this menu item will take up</returns>
        public virtual Rectangle GetSize(SpriteFont font)
        {
            int x, y;
            x = y = 0;
            // Size comes from the text; a sentinel X or Y counts as 0, so an item not yet placed
            // measures from the origin.
            Vector2 vector = font.MeasureString(Text);
            if (X != MenuItem.AUTOSIZE && X != MenuItem.LARGEST_SIZE)
            {
                x = X;
            }
            if (Y != MenuItem.AUTOSIZE && Y != MenuItem.LARGEST_SIZE)
            {
                y = Y;
            }
            
            Rectangle rect = new Rectangle(x, y, (int)vector.X, (int)vector.Y);
            return rect;
        }
        /// <summary>
        /// Draws this menu item
        /// </summary>
        /// <param name="Sprites">The sprites</param>
        /// <param name="font">The font</param>
        /// <param name="destPos">Where to draw</param>
        /// <param name="color">What color to draw</param>
        public virtual void Draw(SpriteBatch Sprites, SpriteFont font, Vector2 destPos, Color color)
        {
            string text = Text;
            // A locked item is still drawn and still matched by the cursor; Menu.Update refuses to
            // return it.
            if (Lock != "" && !DataCollector.Get().GetBool(Lock))
            {
                text += " (Locked)";
            }
            Sprites.DrawString(font, text, destPos, color);
        }
    }

    class ImageItem : MenuItem
    {
        Texture2D Image;
        public ImageItem(Texture2D image, string imageName, int x, int y)
            : base(imageName, "", "", x, y)
        {
            Image = image;
        }
        public override Rectangle GetSize(SpriteFont font)
        {     
            // Size is the image, not the name text, and X and Y are used as stored, sentinels
            // included.
            Rectangle rect = new Rectangle(X, Y, Image.Width, Image.Height);
            return rect;
        }
        public override void Draw(SpriteBatch Sprites, SpriteFont font, Vector2 destPos, Color color)
        {
            // Images show only when the "ImagesEnabled" bool is set, since an absent key reads as
            // false.
            if (DataCollector.Get().GetBool("ImagesEnabled"))
            {
                Sprites.Draw(Image, destPos, color);
            }
        }
    }

    /// <summary>
    /// A nine-slice frame that draws DisplayText line by line inside its border.
    /// </summary>
    public class GUIFrame
    {
        /// <summary>
        /// Line height comes from measuring this fixed string, not the text actually shown.
        /// </summary>
        protected string LongestString = "This is longest string allowed";
        /// <summary>
        /// A line starting with this prefix is drawn gray, without the prefix.
        /// </summary>
        protected string DarkString = "<Dark>";
        char[] Splitters = {'\n'};

        public string Name;
        public string DisplayText;

        protected SpriteBatch Sprites;
        protected Texture2D MenuTex;
        protected SpriteFont Font;
        protected Rectangle SourceRect;
        protected Rectangle DestRect;
        protected Rectangle MenuRect;
        public Rectangle Rect
        {
            get
            {
                return MenuRect;
            }
            set
            {
                MenuRect = value;
            }
        }
        protected Vector2 DestPos;
        protected Vector2 LineOffset;
        protected Vector2 LineSize;

        public int LineHeight
        {
            get
            {
                return (int)LineSize.Y;
            }
        }

        public int BorderWidth
        {
            get
            {
                return (int)LineOffset.X;
            }
        }
        public int BorderHeight
        {
            get
            {
                return (int)LineOffset.Y;
            }
        }
        /// <summary>
        /// Sets up the Menu so that we can access drawing functions
        /// </summary>
        /// <param name="sprites">The sprite batch that will draw to the screen</param>
        /// <param name="tex">The texture that will be the background of the menu</param>
        /// <param name="font">The font to use for the menus</param>
        /// <param name="rect">The size of the menu</param>
        public virtual void Initialize(SpriteBatch sprites, Texture2D tex, SpriteFont font, Rectangle rect)
        {
            Sprites = sprites;
            MenuTex = tex;
            Font = font;
            MenuRect = rect;

            // The texture is a 3 by 3 grid; one cell's width and height form the border that
            // insets text and items.
            LineOffset.X = MenuTex.Width / 3f;
            LineOffset.Y = MenuTex.Height / 3f;
            LineSize = font.MeasureString(LongestString);

            // Called last so overrides can use the sprites, font and border sizes just set.
            Reset();
        }

        /// <summary>
        /// Called when something like this wants to be set up for use again
        /// </summary>
        public virtual void Reset()
        {
        }

        /// <summary>
        /// Draws this menu on screen
        /// </summary>
        public virtual void Draw(GameTime gameTime)
        {
            Sprites.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            
            DrawMenuBackground(MenuRect, Color.White);

            string[] chunks = DisplayText.Split(Splitters);
            // DrawMenuBackground reuses DestPos, so the text position is set only after it; the
            // cast keeps text on whole pixels.
            DestPos.X = (int)(MenuRect.X + LineOffset.X);
            Color destColor = Color.DarkBlue;
            for (int x = 0; x < chunks.GetLength(0); x++)
            {
                destColor = Color.DarkBlue;

                string text = chunks[x];
                if (text.StartsWith(DarkString))
                {
                    text = text.Substring(DarkString.Length);
                    destColor = Color.Gray;
                }
                DestPos.Y = (int)(MenuRect.Y + LineOffset.Y) + LineSize.Y * x;
                Sprites.DrawString(Font, text, DestPos, destColor);
            }
            Sprites.End();
        }
        /// <summary>
        /// Draws a 2d box on the screen with the given texture and areas
        /// </summary>
        protected void DrawMenuBackground(Rectangle rect, Color color)
        {
            SourceRect.Width = MenuTex.Width / 3;
            SourceRect.Height = MenuTex.Height / 3;
            SourceRect.X = 0;
            SourceRect.Y = 0;
            DestPos.X = rect.X;
            DestPos.Y = rect.Y;

            //upper left corner
            Sprites.Draw(MenuTex, DestPos, SourceRect, color);

            //upper right corner
            SourceRect.X = MenuTex.Width * 2 / 3;
            SourceRect.Y = 0;
            DestPos.X = rect.Right - SourceRect.Width;
            DestPos.Y = rect.Y;
            Sprites.Draw(MenuTex, DestPos, SourceRect, color);

            //lower left corner
            SourceRect.X = 0;
            SourceRect.Y = MenuTex.Height * 2 / 3;
            DestPos.X = rect.X;
            DestPos.Y = rect.Bottom - SourceRect.Height;
            Sprites.Draw(MenuTex, DestPos, SourceRect, color);

            //lower right corner
            SourceRect.X = MenuTex.Width * 2 / 3;
            SourceRect.Y = MenuTex.Height * 2 / 3;
            DestPos.X = rect.Right - SourceRect.Width;
            DestPos.Y = rect.Bottom - SourceRect.Height;
            Sprites.Draw(MenuTex, DestPos, SourceRect, color);

            //top
            SourceRect.X = MenuTex.Width / 3;
            SourceRect.Y = 0;
            DestRect.X = rect.X + SourceRect.Width;
            DestRect.Y = rect.Y;
            DestRect.Width = rect.Width - 2 * SourceRect.Width;
            DestRect.Height = SourceRect.Height;
            Sprites.Draw(MenuTex, DestRect, SourceRect, color);

            //left
            SourceRect.X = 0;
            SourceRect.Y = MenuTex.Height / 3;
            DestRect.X = rect.X;
            DestRect.Y = rect.Y + SourceRect.Height;
            DestRect.Width = SourceRect.Width;
            DestRect.Height = rect.Height - 2 * SourceRect.Height;
            Sprites.Draw(MenuTex, DestRect, SourceRect, color);

            //right
            SourceRect.X = MenuTex.Width * 2 / 3;
            SourceRect.Y = MenuTex.Height / 3;
            DestRect.X = rect.Right - SourceRect.Width;
            DestRect.Y = rect.Y + SourceRect.Height;
            DestRect.Width = SourceRect.Width;
            DestRect.Height = rect.Height - 2 * SourceRect.Height;
            Sprites.Draw(MenuTex, DestRect, SourceRect, color);

            //bottom
            SourceRect.X = MenuTex.Width / 3;
            SourceRect.Y = MenuTex.Height * 2 / 3;
            DestRect.X = rect.X + SourceRect.Width;
            DestRect.Y = rect.Bottom - SourceRect.Height;
            DestRect.Width = rect.Width - 2 * SourceRect.Width;
            DestRect.Height = SourceRect.Height;
            Sprites.Draw(MenuTex, DestRect, SourceRect, color);

            //center
            SourceRect.X = MenuTex.Width / 3;
            SourceRect.Y = MenuTex.Height / 3;
            DestRect.X = rect.X + SourceRect.Width;
            DestRect.Y = rect.Y + SourceRect.Height;
            DestRect.Width = rect.Width - 2 * SourceRect.Width;
            DestRect.Height = rect.Height - 2 * SourceRect.Height;
            Sprites.Draw(MenuTex, DestRect, SourceRect, color);
        }

    }

    /// <summary>
    /// A cursor grid of items: SelectX and SelectY place an item in a cell, and Update returns the
    /// chosen item for the caller to act on.
    /// </summary>
    public class Menu : GUIFrame
    {
        
        public enum EPos : int
        {
            AUTO = -1,   //automatically set x or y to either 0 or below the previously added item
            CENTER = -2 //automatically set x or y to be in the center. If both are center the whole thing will be in the center
        }

        public enum ESel : int
        {
            NONE = -1, //just display and don't allow to choose
            AUTO = -2 //automatically set the selectX or select Y to account for multiple lines
        }

        /// <summary>
        /// Static, so it switches descriptions for every menu at once.
        /// </summary>
        public static bool AutoDescription = true;

        /// <summary>
        /// The previous gamepad state so we can tell when buttons change for menu navications
        /// </summary>
        Utilities.PadState PrevState;

        /// <summary>
        /// The current cursor position
        /// </summary>
        int CursorPosX;
        int CursorPosY;
        /// <summary>
        /// the max cursor positions
        /// </summary>
        int CursorMaxX;
        /// <summary>
        /// -1 means no rows yet, so the first item asking for an automatic row gets row 0.
        /// </summary>
        int CursorMaxY = -1;

        /// <summary>
        /// Maximum number of items that can fit on this menu
        /// </summary>
        int MaxNumItems = 15;
        /// <summary>
        /// List of menu items
        /// </summary>
        List<MenuItem> Items;

        /// <summary>
        /// The menu item to return when the back button is pressed. Default just makes the menu go away
        /// </summary>
        MenuItem DefaultItem;

        /// <summary>
        /// The default item to return when the back button is called
        /// </summary>
        public string DefaultAction
        {
            // Replaces the item returned on back; its text and data are empty.
            set 
            {
                DefaultItem = new MenuItem("", value, "");
            }
        }
        
        /// <summary>
        /// Another menu that this one can call
        /// </summary>
        public Menu PreviousMenu;
        public Menu SubMenu;

        Rectangle DescriptionRect;

        /// <summary>
        /// constructor to set up the menu list
        /// </summary>
        public Menu()
        {
            Items = new List<MenuItem>();
            // Back returns an item with action "Break" unless DefaultAction is set.
            DefaultItem = new MenuItem("", "Break", "");
        }

        /// <summary>
        /// Sets up the Menu so that we can access drawing functions
        /// </summary>
        /// <param name="sprites">The sprite batch that will draw to the screen</param>
        /// <param name="tex">The texture that will be the background of the menu</param>
        /// <param name="font">The font to use for the menus</param>
        /// <param name="rect">The size of the menu</param>
        public override void Initialize(SpriteBatch sprites, Texture2D tex, SpriteFont font, Rectangle rect)
        {
            base.Initialize(sprites, tex, font, rect);
            // AutoSize later moves this box to center it under the menu.
            DescriptionRect = new Rectangle(250, rect.Bottom, 300, 200);
        }

        /// <summary>
        /// Call after Initialize and after all items are added. A Width or Height of -1 becomes
        /// content size plus both borders; an X or Y of -2 centers the frame on a 1280 by 720
        /// screen, so width 400 gives X 440. Bounds always include 0, 0.
        /// </summary>
        public void AutoSize()
        {
            int minX = 0;
            int minY = 0;
            int maxX = 0;
            int maxY = 0;
            foreach (MenuItem item in Items)
            {
                Rectangle rect = item.GetSize(Font);
                if (rect.Left < minX)
                {
                    minX = rect.Left;
                }
                if (rect.Right > maxX)
                {
                    maxX = rect.Right;
                }
                if (rect.Top < minY)
                {
                    minY = rect.Top;
                }
                if (rect.Bottom > maxY)
                {
                    maxY = rect.Bottom;
                }
            }

            if (MenuRect.Width == MenuItem.AUTOSIZE)
            {
                MenuRect.Width = maxX - minX + ((int)LineOffset.X * 2);
            }
            if (MenuRect.Height == MenuItem.AUTOSIZE)
            {
                MenuRect.Height = maxY - minY + ((int)LineOffset.Y * 2);
            }

            //check for centering
            if (MenuRect.X == MenuItem.LARGEST_SIZE)
            {
                const int TV_WIDTH = 1280;
                MenuRect.X = (TV_WIDTH - MenuRect.Width) / 2;
            }

            if (MenuRect.Y == MenuItem.LARGEST_SIZE)
            {
                const int TV_HEIGHT = 720;
                MenuRect.Y = (TV_HEIGHT - MenuRect.Height) / 2;
            }

            //also check for centering and update for menu items
            foreach (MenuItem item in Items)
            {
                // Centered items are placed across the full frame width, border included, since
                // AddItem left them without the border offset.
                if (item.X == MenuItem.LARGEST_SIZE)
                {
                    Rectangle rect = item.GetSize(Font);
                    item.X = (MenuRect.Width - rect.Width) / 2;
                }
                if (item.Y == MenuItem.LARGEST_SIZE)
                {
                    Rectangle rect = item.GetSize(Font);

                    item.Y = (MenuRect.Height - rect.Height) / 2;
                }
            }
            //center the description as well
            DescriptionRect = new Rectangle(MenuRect.X + (MenuRect.Width / 2) - 150, MenuRect.Bottom, 300, 100);
        }
        /// <summary>
        /// Called when the menu is supposed to be started again. Basically resets to the initial state
        /// </summary>
        public override void Reset()
        {
            // Returns the cursor to cell (0, 0); GUIFrame.Initialize also runs this.
            PrevState.Reset();
            PrevState.CursorSpeed = .1f;
            CursorPosX = 0;
            CursorPosY = 0;
        }


        /// <summary>
        /// Adds a single item to the list of menu items
        /// </summary>
        /// <param name="item">The new item to add</param>
        public void AddItem(MenuItem item)
        {
                
            // Changes the item in place: the border is added to X and Y, so adding the same item
            // twice, or to two menus, offsets it twice. Needs Initialize first for the border and
            // line sizes.
            if (item.X != MenuItem.LARGEST_SIZE)
            {
                if (item.X == MenuItem.AUTOSIZE)
                {
                    item.X = 0;
                }
                item.X += (int)LineOffset.X;
            }
            if (item.Y != MenuItem.LARGEST_SIZE)
            {
                if (item.Y == MenuItem.AUTOSIZE)
                {
                    // Automatic Y stacks by item count, unselectable items included; with a 16
                    // pixel border and 20 pixel lines the third item lands at 56.
                    item.Y = (int)(LineOffset.Y + LineSize.Y * Items.Count);
                }
                else
                {
                    item.Y += (int)LineOffset.Y;
                }

            }
            // -2 in SelectX becomes -1, a wildcard that matches every column.
            if (item.SelectX == MenuItem.LARGEST_SIZE)
            {
                item.SelectX = MenuItem.AUTOSIZE;
            }
            // -2 in SelectY takes the next free row.
            if (item.SelectY == MenuItem.LARGEST_SIZE)
            {
                CursorMaxY++;
                item.SelectY = CursorMaxY;
            }
            if (item.SelectX > CursorMaxX)
            {
                CursorMaxX = item.SelectX;
            }
            if (item.SelectY > CursorMaxY)
            {
                CursorMaxY = item.SelectY;
            }
            Items.Add(item);
        }
        /// <summary>
        /// Removes a menu item from the list and automatically updates possible cursor positions
        /// </summary>
        /// <param name="item"></param>
        public void RemoveItem(MenuItem item)
        {
            // Rows below the freed one move up: removing the sole item in row 1 of rows 0–3 turns
            // rows 2 and 3 into 1 and 2. CursorMaxX is left as is.
            int itemPos = item.SelectY;
            Items.Remove(item);
            //An item that isn't selectable, or shares its row, frees no row
            if (itemPos < 0 || Items.Exists(i => i.SelectY == itemPos))
            {
                return;
            }
            //Update everything below
            foreach (MenuItem i in Items)
            {
                if (i.SelectY > itemPos)
                {
                    i.SelectY--;
                }
            }
            //Update the max positions and current cursor positions
            CursorMaxY--; 
            // Keeps the cursor inside the remaining rows; with one row or none left it rests at 0.
            if (CursorMaxY > 0)
            {
                CursorPosY = Math.Min(CursorPosY, CursorMaxY);
            }
            else
            {
                CursorPosY = 0;
            }
        }
        /// <summary>
        /// Returns the menu item at a certain index. This index is arbitrary and should not be confused with cursor positions
        /// </summary>
        /// <param name="index">the position in the menu list</param>
        /// <returns>the menu item at the given index</returns>
        public MenuItem GetItem(int index)
        {
            return Items[index];
        }

        /// <summary>
        /// Clears the list of menu items
        /// </summary>
        public void Clear()
        {
            Items.Clear();
            CursorPosX = 0;
            CursorPosY = 0;
            CursorMaxX = 0;
            // Back to -1 so the next automatic row is 0 again.
            CursorMaxY = -1;
        }


        /// <summary>
        /// Method that should be called once per refresh cycle. Returns null unless a menu item has been chosen. If a menu item is chosen it should
        /// be interpreted by whatever object is using this one. For example if the MenuItem's Text is "ExitGame" then the game should close when it recieves it
        /// </summary>
        /// <param name="gameTime"></param>
        /// <returns>The menu item that is currenlty selected</returns>
        public MenuItem Update(GameTime gameTime)
        {
            bool left, right, up, down;
            // While a submenu is open it gets all input, and its result is passed up as this
            // menu's.
            if (SubMenu == null)
            {
                left = right = up = down = false;
                Utilities.CheckDirections(0, out left, out right, out up, out down, ref PrevState);
                // The cursor stops at the grid edges rather than wrapping; down wins over up and
                // right over left in one frame.
                if (down && (CursorPosY < CursorMaxY))
                {
                    SoundManager.Get().PlaySound("blip1");
                    CursorPosY++;
                }
                else if (up && (CursorPosY > 0))
                {
                    SoundManager.Get().PlaySound("blip1");
                    CursorPosY--;
                }
                if (right && (CursorPosX < CursorMaxX))
                {
                    SoundManager.Get().PlaySound("blip1");
                    CursorPosX++;
                }
                else if (left && (CursorPosX > 0))
                {
                    SoundManager.Get().PlaySound("blip1");
                    CursorPosX--;
                }

                bool bdown, adown, ydown, xdown;
                bool back, start, rightBumper, leftBumper;
                back = start = rightBumper = leftBumper = false;
                Utilities.CheckButtons(0, out adown, out bdown, out xdown, out ydown, ref PrevState);
                Utilities.CheckExtraButtons(0, out start, out back, out leftBumper, out rightBumper, ref PrevState);
                if (adown || start) //trying to choose menu item
                {
                    // The first matching item in insertion order wins. -1 in SelectX or SelectY
                    // matches any cursor value, but an item with -1 in both is never returned. A
                    // locked match only plays the error sound and the search goes on, so a later
                    // unlocked item in the same cell can still be chosen.
                    foreach (MenuItem item in Items)
                    {
                        if (item.SelectX == CursorPosX || (item.SelectX == MenuItem.AUTOSIZE))
                        {
                            if (item.SelectY == CursorPosY || item.SelectY == MenuItem.AUTOSIZE)
                            {
                                if (item.SelectX != MenuItem.AUTOSIZE || item.SelectY != MenuItem.AUTOSIZE)
                                {
                                    if (item.Lock == "" || DataCollector.Get().GetBool(item.Lock))
                                    {
                                        SoundManager.Get().PlaySound("doubleblip");
                                        PrevState.Reset();
                                        PrevState.CursorSpeed = .1f;
                                        return item;
                                    }
                                    else
                                    {
                                        SoundManager.Get().PlaySound("error2");
                                    }
                                }
                            }
                        }
                    }
                }
                else if (bdown || back) //trying to go back
                {
                    SoundManager.Get().PlaySound("error2");
                    PrevState.Reset();
                    PrevState.CursorSpeed = .1f;
                    return DefaultItem;
                }

                return null;
            }
            else
            {
                return SubMenu.Update(gameTime);
            }
        }

        /// <summary>
        /// Draws the menu on the screen
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            double totalSec = gameTime.TotalGameTime.TotalSeconds;

            Sprites.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);

            Color menuColor = Color.White;
            Color textColor = Color.Black;
            Color selectTextColor = Color.Blue;
            // With a submenu open, this menu is drawn gray and the cursor highlight matches normal
            // text.
            if (SubMenu != null)
            {
                menuColor = Color.Gray;
                textColor = new Color(50, 50, 50);
                selectTextColor = textColor;
            }

            DrawMenuBackground(MenuRect, menuColor);

            Color destColor = Color.Red;
            // Only the first MaxNumItems items are drawn, but Update still matches the rest.
            int totalItems = Math.Min(MaxNumItems, Items.Count);
           for(int x = 0; x < totalItems; x++)
            {
                MenuItem currentItem = Items[x];
                string text = currentItem.Text;
                // Highlight uses the same cell match as Update, so an item with -1 in both
                // coordinates is always highlighted.
                if (currentItem.SelectX == CursorPosX || currentItem.SelectX == MenuItem.AUTOSIZE)
                {
                    if (currentItem.SelectY == CursorPosY || currentItem.SelectY == MenuItem.AUTOSIZE)
                    {
                        destColor = selectTextColor;
                        // The description needs at least one exact coordinate match, so such an
                        // item never shows one.
                        if ((currentItem.SelectX == CursorPosX || currentItem.SelectY == CursorPosY) && currentItem.Description != "" && AutoDescription)
                        {
                            DrawMenuBackground(DescriptionRect, menuColor);
                            Vector2 descriptionPos = LineOffset;
                            descriptionPos.X += DescriptionRect.Left;
                            descriptionPos.Y += DescriptionRect.Top;
                            descriptionPos.X = (int)descriptionPos.X;
                            descriptionPos.Y = (int)descriptionPos.Y;
                            Sprites.DrawString(Font, currentItem.Description, descriptionPos, selectTextColor);
                        }
                    }
                    else
                    {
                        destColor = textColor;
                    }
                }
                else
                {
                    destColor = textColor;
                }
                
                // Item X and Y are relative to the frame and already include the border from
                // AddItem.
                DestPos.X = MenuRect.X + currentItem.X;
                DestPos.Y = MenuRect.Y + currentItem.Y;


                    currentItem.Draw(Sprites, Font, DestPos, destColor);
               
            }


            Sprites.End();
            // Drawn after End in its own batch so the submenu covers this one.
            if (SubMenu != null)
            {
                SubMenu.Draw(gameTime);
            }
        }
        /// <summary>
        /// Unlike Draw, this needs SelectY to equal the cursor row exactly, so items with -1 in
        /// SelectY never supply it; returns "" when nothing matches.
        /// </summary>
        public string GetDescription()
        {
            for (int x = 0; x < Items.Count; x++)
            {
                if (Items[x].SelectX == CursorPosX || Items[x].SelectX == MenuItem.AUTOSIZE)
                {
                    if (Items[x].SelectY == CursorPosY)
                    {
                        return Items[x].Description;
                    }
                }
            }
            return "";
        }


    }
}
