/*
 * A lazily created singleton that builds menus and frames from an XML file and hands them out by
 * name. LoadContent must run first, because it creates the lists, the SpriteBatch, and the default
 * font and border that LoadMenus relies on. LoadMenus streams the file element by element. Each
 * Menu element starts a new menu, Item and Image elements attach to the latest menu, ActionElement
 * attaches to the latest item, and Frame elements stand alone.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using TalmeLix;

namespace TalmeLix
{
    public class MenuManager
    {
        /// <summary>
        /// Created by Get on first use. The private constructor prevents any other instance.
        /// </summary>
        static MenuManager Self;

        // Rendering variables
        List<Menu> LoadedMenus;
        /// <summary>
        /// Frames are kept separately from menus and looked up by GetFrame.
        /// </summary>
        List<GUIFrame> LoadedFrames;
        /// <summary>
        /// A single batch shared by every menu and frame this manager initializes.
        /// </summary>
        SpriteBatch Sprites;
        Texture2D MenuTex;
        SpriteFont Font;
        /// <summary>
        /// Kept for loading per-element fonts, borders and images named in the XML.
        /// </summary>
        ContentManager Content;
        int ViewportWidth;
        int ViewportHeight;

        private MenuManager()
        {

        }

        public static MenuManager Get()
        {
            if (Self == null)
                Self = new MenuManager();

            return Self;
        }

        /// <summary>
        /// Replaces both lists, so calling this again discards anything loaded before.
        /// </summary>
        public void LoadContent(ContentManager content, GraphicsDevice device)
        {
            Content = content;
            LoadedMenus = new List<Menu>();
            LoadedFrames = new List<GUIFrame>();
            Sprites = new SpriteBatch(device);
            Font = content.Load<SpriteFont>("Menu\\Lindsey12Font");
            MenuTex = content.Load<Texture2D>("Menu\\BlueMenu");
            ViewportWidth = device.Viewport.Width;
            ViewportHeight = device.Viewport.Height;
        }

        /// <summary>
        /// Attributes may appear in any order, because each element collects them into locals and
        /// only then builds its object. Numeric attributes go through Convert.ToInt32, which throws
        /// on text that is not an integer.
        /// </summary>
        public void LoadMenus(string filename)
        {
            XmlTextReader reader = new XmlTextReader(filename);
            // With no resolver, external resources referenced by the document are not fetched.
            reader.XmlResolver = null;
            Menu menu = null;
            MenuItem item = null;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "Menu")
                    {
                        // A menu is autosized only once its items are complete, which is known
                        // when the next Menu begins.
                        if (menu != null)
                            menu.AutoSize();
                        menu = new Menu();
                        Rectangle rect = new Rectangle();
                        SpriteFont font = Font;
                        Texture2D border = MenuTex;

                        // Rectangle fields default to 0, and font and border default to the shared
                        // ones from LoadContent unless an attribute overrides them.
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "X")
                            {
                                // The word Center is stored as the MenuItem.LARGEST_SIZE marker
                                // instead of a coordinate, and Auto as MenuItem.AUTOSIZE.
                                if (reader.Value == "Center")
                                {
                                    rect.X = MenuItem.LARGEST_SIZE;
                                }
                                else
                                {
                                    rect.X = Convert.ToInt32(reader.Value);
                                }
                            }
                            else if (reader.Name == "Y")
                            {
                                if (reader.Value == "Center")
                                {
                                    rect.Y = MenuItem.LARGEST_SIZE;
                                }
                                else
                                {
                                    rect.Y = Convert.ToInt32(reader.Value);
                                }
                            }
                            else if (reader.Name == "Width")
                            {
                                if (reader.Value == "Auto")
                                {
                                    rect.Width = MenuItem.AUTOSIZE;
                                }
                                else
                                {
                                    rect.Width = Convert.ToInt32(reader.Value);
                                }
                            }
                            else if (reader.Name == "Height")
                            {
                                if (reader.Value == "Auto")
                                {
                                    rect.Height = MenuItem.AUTOSIZE;
                                }
                                else
                                {
                                    rect.Height = Convert.ToInt32(reader.Value);
                                }
                            }
                            else if (reader.Name == "Font")
                            {
                                // Font and Border name content assets, loaded right away through
                                // the ContentManager.
                                font = Content.Load<SpriteFont>(reader.Value);
                            }
                            else if (reader.Name == "Border")
                            {
                                border = Content.Load<Texture2D>(reader.Value);
                            }
                            else if (reader.Name == "DefaultAction")
                            {
                                menu.DefaultAction = reader.Value;
                            }
                            else if (reader.Name == "Name")
                            {
                                menu.Name = reader.Value;
                            }
                        }

                        // Initialize runs after all attributes are read, so it sees the final
                        // rectangle, font and border.
                        menu.Initialize(Sprites, border, font, rect);
                        LoadedMenus.Add(menu);
                    }
                    else if (reader.Name == "Item")
                    {
                        // Unset item attributes fall back to these values: automatic position and
                        // the LARGEST_SIZE selection marker.
                        string text = "Default";
                        string action = "";
                        string data = "";
                        string description = "";
                        string lockStr = "";
                        int x = MenuItem.AUTOSIZE;
                        int y = MenuItem.AUTOSIZE;
                        int selectX = MenuItem.LARGEST_SIZE;
                        int selectY = MenuItem.LARGEST_SIZE;
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "Text")
                            {
                                text = reader.Value;
                            }
                            else if (reader.Name == "Action")
                            {
                                action = reader.Value;
                            }
                            else if (reader.Name == "Data")
                            {
                                data = reader.Value;
                            }
                            if (reader.Name == "X")
                            {
                                if (reader.Value == "Center")
                                {
                                    x = MenuItem.LARGEST_SIZE;
                                }
                                else
                                {
                                    x = Convert.ToInt32(reader.Value);
                                }
                            }
                            else if (reader.Name == "Y")
                            {
                                if (reader.Value == "Center")
                                {
                                    y = MenuItem.LARGEST_SIZE;
                                }
                                else
                                {
                                    y = Convert.ToInt32(reader.Value);
                                }
                            }
                            else if (reader.Name == "Select")
                            {
                                // None sets both selection coordinates to AUTOSIZE. A value with a
                                // comma after its first character splits into two integers, so
                                // "3,7" gives selectX 3 and selectY 7. Any other value is read as
                                // selectY alone, and selectX keeps its default.
                                if (reader.Value == "None")
                                {
                                    selectX = MenuItem.AUTOSIZE;
                                    selectY = MenuItem.AUTOSIZE;
                                }
                                else
                                {
                                    int pos = reader.Value.IndexOf(',');

                                    if (pos >= 1)
                                    {
                                        selectX = Convert.ToInt32(reader.Value.Substring(0, pos));
                                        selectY = Convert.ToInt32(reader.Value.Substring(pos + 1));
                                    }
                                    else
                                        selectY = Convert.ToInt32(reader.Value);
                                }
                            }
                            else if (reader.Name == "Description")
                            {
                                description = reader.Value;
                            }
                            else if (reader.Name == "Lock")
                            {
                                lockStr = reader.Value;
                            }
                        }
                        // The item is kept in item so following ActionElement entries can add to
                        // it.
                        item = new MenuItem(text, action, data, description, lockStr, x, y, selectX, selectY);
                        menu.AddItem(item);
                    }
                    else if (reader.Name == "ActionElement" && menu != null)
                    {
                        // Each ActionElement can add one Action and one Data, appended to the
                        // latest item's lists in file order.
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "Action")
                            {
                                item.Actions.Add(reader.Value);
                            }
                            if (reader.Name == "Data")
                            {
                                item.Datas.Add(reader.Value);
                            }
                        }
                    }
                    else if (reader.Name == "Frame")
                    {
                        // Frames take plain integer coordinates only, with no Center or Auto
                        // handling. Their font and border default to the shared ones.
                        GUIFrame frame = new GUIFrame();
                        Rectangle rect = new Rectangle();
                        SpriteFont font = Font;
                        Texture2D border = MenuTex;
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "X")
                            {
                                rect.X = Convert.ToInt32(reader.Value);
                            }
                            else if (reader.Name == "Y")
                            {
                                rect.Y = Convert.ToInt32(reader.Value);
                            }
                            else if (reader.Name == "Width")
                            {
                                rect.Width = Convert.ToInt32(reader.Value);
                            }
                            else if (reader.Name == "Height")
                            {
                                rect.Height = Convert.ToInt32(reader.Value);
                            }
                            else if (reader.Name == "Name")
                            {
                                frame.Name = reader.Value;
                            }
                            else if (reader.Name == "Text")
                            {
                                frame.DisplayText = reader.Value;
                            }
                            else if (reader.Name == "Font")
                            {
                                font = Content.Load<SpriteFont>(reader.Value);
                            }
                            else if (reader.Name == "Border")
                            {
                                border = Content.Load<Texture2D>(reader.Value);
                            }
                        }
                        frame.Initialize(Sprites, border, font, rect);
                        LoadedFrames.Add(frame);
                    }
                    else if (reader.Name == "Image")
                    {
                        // An Image without X or Y sits at 0. Without Asset, it gets a null texture
                        // and an empty path.
                        int x = 0;
                        int y = 0;
                        string path = "";
                        Texture2D texture = null;
                        while (reader.MoveToNextAttribute())
                        {
                            if (reader.Name == "X")
                            {
                                if (reader.Value == "Center")
                                {
                                    x = MenuItem.LARGEST_SIZE;
                                }
                                else
                                {
                                    x = Convert.ToInt32(reader.Value);
                                }
                            }
                            else if (reader.Name == "Y")
                            {
                                if (reader.Value == "Center")
                                {
                                    y = MenuItem.LARGEST_SIZE;
                                }
                                else
                                {
                                    y = Convert.ToInt32(reader.Value);
                                }
                            }
                            else if (reader.Name == "Asset")
                            {
                                path = reader.Value;
                                // The asset name is kept as path alongside the loaded texture.
                                texture = Content.Load<Texture2D>(reader.Value);
                            }
                        }
                        ImageItem image = new ImageItem(texture, path, x, y);
                        menu.AddItem(image);
                    }
                }
            }
            // The last menu has no following Menu element to trigger its autosize, so it is done
            // here.
            if (menu != null)
                menu.AutoSize();
            reader.Close();
        }

        /// <summary>
        /// Linear search returning the first menu with the name, so with duplicate names the one
        /// loaded first wins. Returns null if none matches.
        /// </summary>
        public Menu GetMenu(string name)
        {
            foreach (Menu m in LoadedMenus)
            {
                if (m.Name == name)
                    return m;
            }
            return null;
        }

        /// <summary>
        /// Same first-match-by-name lookup over frames, returning null when no frame has the name.
        /// </summary>
        public GUIFrame GetFrame(string name)
        {
            foreach (GUIFrame f in LoadedFrames)
            {
                if (f.Name == name)
                    return f;
            }
            return null;
        }
    }
}
