// Writes the game's placeholder content: flat-coloured textures and sprite sheets, effects that
// leave drawing to SpriteBatch, and XACT banks of silent waves. No art or sound from elsewhere.
// Usage: dotnet run --project tools/ContentGenerator -- src/Content
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace ContentGenerator
{
    /// <summary>
    /// One sprite: a flat colour, with an optional border or a single small mark.
    /// </summary>
    class Sprite
    {
        /// <summary>
        /// Serves as the key of the sprite in its sheet and, for a loose texture, as the file name.
        /// </summary>
        public string Name;
        public int Width, Height;
        /// <summary>
        /// Packed by Rgba, with red in the low byte and alpha in the high byte.
        /// </summary>
        public uint Fill, Border;
        /// <summary>
        /// Width in pixels of the Border frame inside the sprite. At 0, Pixel returns Fill
        /// everywhere.
        /// </summary>
        public int BorderWidth;
        /// <summary>
        /// -1 means no mark. A value of 0 to 3 switches Pixel to the corner-mark mode.
        /// </summary>
        public int MarkCorner = -1;

        public Sprite(string name, int width, int height, uint fill)
        {
            Name = name;
            Width = width;
            Height = height;
            Fill = fill;
        }

        public uint Pixel(int x, int y)
        {
            // A mark sprite ignores Border and BorderWidth.
            if (MarkCorner >= 0)
            {
                // Transparent but for a 6x6 mark in one corner (0 top left, clockwise).
                int markX = MarkCorner == 1 || MarkCorner == 2 ? Width - 6 : 0;
                // Corners 1 and 2 sit on the right and 2 and 3 at the bottom. In a 30×30 sprite,
                // corner 2 covers x and y from 24 to 29.
                int markY = MarkCorner >= 2 ? Height - 6 : 0;
                return x >= markX && x < markX + 6 && y >= markY && y < markY + 6 ? Fill : 0u;
            }
            // A border of 8 on a 30×30 sprite leaves Fill only for x and y from 8 to 21, a 14×14
            // square.
            if (x < BorderWidth || y < BorderWidth || x >= Width - BorderWidth || y >= Height - BorderWidth)
            {
                return Border;
            }
            return Fill;
        }
    }

    static class Program
    {
        /// <summary>
        /// Assembly-qualified names written into each XNB's list of type readers, from which the
        /// content loader picks the reader for the data.
        /// </summary>
        const string Texture2DReader = "Microsoft.Xna.Framework.Content.Texture2DReader, Microsoft.Xna.Framework.Graphics, Version=4.0.0.0, Culture=neutral, PublicKeyToken=842cf8be1de50553";
        const string EffectReader = "Microsoft.Xna.Framework.Content.EffectReader, Microsoft.Xna.Framework.Graphics, Version=4.0.0.0, Culture=neutral, PublicKeyToken=842cf8be1de50553";
        /// <summary>
        /// The sprite sheet reader from the game's own assembly, which reads the layout that Sheet
        /// writes after the texture.
        /// </summary>
        const string SpriteSheetReader = "SpriteSheetRuntime.SpriteSheetReader, resistanceBlocks";

        static uint Rgba(int r, int g, int b, int a = 255)
        {
            // BinaryWriter writes the uint little-endian, so the bytes come out as R, G, B, A, the
            // byte order of the texture's Color pixels.
            return (uint)(r | g << 8 | b << 16 | a << 24);
        }

        static int Main(string[] args)
        {
            // The content root is the first argument, otherwise src/Content relative to the
            // working directory.
            string content = args.Length > 0 ? args[0] : "src/Content";
            XmlDocument levels = new XmlDocument();
            // The level names and block definitions in this file drive both the textures and the
            // audio cues. A missing file throws here, before anything is written.
            levels.Load(Path.Combine(content, "LevelDefinitions.xml"));

            WriteTextures(content, levels);
            // ViewportSize gets two float columns, and the three saturation parameters get one
            // each.
            WriteEffect(Path.Combine(content, "Graphics", "SpriteBatch.xnb"), 1, new[] { "ViewportSize" }, 2);
            WriteEffect(Path.Combine(content, "Graphics", "SaturationSetting.xnb"), 2, new[] { "Saturation", "Brightness", "Contrast" }, 1);
            WriteAudio(Path.Combine(content, "Audio"), levels);
            return 0;
        }

        #region Textures and sprite sheets

        /// <summary>
        /// Maps a block's Name to its fill colour. A Name not listed here makes BlockSprites throw.
        /// </summary>
        static readonly Dictionary<string, uint> NameColours = new Dictionary<string, uint>
        {
            { "Red", Rgba(230, 40, 40) },
            { "Blue", Rgba(40, 90, 240) },
            { "Green", Rgba(40, 200, 60) },
            { "Yellow", Rgba(240, 220, 40) },
            { "Chainsaw", Rgba(200, 200, 210) },
            { "Molotov", Rgba(255, 130, 0) }
        };

        static uint Lighter(uint colour)
        {
            int r = (int)(colour & 0xff), g = (int)(colour >> 8 & 0xff), b = (int)(colour >> 16 & 0xff);
            // Averages each channel with white and makes the result opaque: red (230, 40, 40)
            // becomes (242, 147, 147).
            return Rgba((r + 255) / 2, (g + 255) / 2, (b + 255) / 2);
        }

        static void WriteTextures(string content, XmlDocument levels)
        {
            uint dark = Rgba(20, 20, 32);
            Sheet(content, "SSS-Logo", new Sprite("ThePOR", 64, 36, Rgba(16, 24, 48)));
            Sheet(content, "SSS-HowToPlay", new Sprite("HowToPlay", 64, 36, Rgba(16, 36, 28)));
            Sheet(content, "SSS-Title", new Sprite("Title-Menu", 64, 36, Rgba(28, 16, 44)),
                new Sprite("Title-Menu-Custom", 64, 36, Rgba(255, 255, 255)), new Sprite("Level-Board", 64, 36, Rgba(255, 255, 255)));
            // Every menu sheet holds a single sprite under the same name, Pause-Menu.
            foreach (string menu in new[] { "SSS-Options", "SSS-Graphics", "SSS-Gameplay", "SSS-Controller", "SSS-Pause", "SSS-Sound" })
            {
                Sheet(content, menu, new Sprite("Pause-Menu", 64, 36, dark));
            }
            // An alpha of 170 out of 255 makes the game over backdrop translucent.
            Sheet(content, "SSS-GameOver", new Sprite("Game-Over-Menu", 64, 36, Rgba(0, 0, 0, 170)));

            List<Sprite> icons = new List<Sprite>();
            List<Sprite> blocks = BlockSprites(levels);
            // Counts the Level nodes in document order to give each level its own hue.
            int level = 0;
            foreach (XmlNode levelNode in levels.SelectNodes("/LevelDefinitions/Level"))
            {
                string name = levelNode.SelectSingleNode("Name").InnerText;
                int hue = level++ * 45;
                // Level 0 gets background (30, 20, 40). Level 1, with hue 45, gets (35, 55, 25):
                // 30 + 5, 20 + 315 % 40, and 40 − 15.
                uint background = Rgba(30 + hue % 40, 20 + hue * 7 % 40, 40 - hue % 30);
                // All icons go into one SSS-Button sheet, each named after its level without
                // spaces, such as TheGlowRoomIcon.
                icons.Add(new Sprite(name.Replace(" ", "") + "Icon", 200, 120, Rgba(60 + hue % 120, 140 - hue % 90, 90 + hue % 110)) { Border = Rgba(255, 255, 255), BorderWidth = 2 });

                // Every level sheet repeats the block sprites of all levels, then adds the four
                // board images named in that level's XML and two shared sprites.
                List<Sprite> sprites = new List<Sprite>(blocks);
                sprites.Add(new Sprite(levelNode.SelectSingleNode("Background").InnerText, 64, 36, background));
                sprites.Add(new Sprite(levelNode.SelectSingleNode("GameBoard").InnerText, 64, 36, Rgba(8, 8, 12)));
                sprites.Add(new Sprite(levelNode.SelectSingleNode("LevelProgressBar").InnerText, 16, 4, Lighter(background)));
                sprites.Add(new Sprite(levelNode.SelectSingleNode("LevelProgress").InnerText, 16, 4, Rgba(90, 90, 90)));
                sprites.Add(new Sprite("Text-Background", 8, 8, Rgba(255, 255, 255)));
                sprites.Add(new Sprite("BlockLauncher", 30, 30, Rgba(255, 255, 255, 200)));
                Sheet(content, LevelSheetName(name), sprites.ToArray());
            }
            Sheet(content, "SSS-Button", icons.ToArray());

            // Break sparkles load the block's image as a texture of its own.
            foreach (Sprite block in blocks.Where(s => !s.Name.StartsWith("ColorBlind-")))
            {
                WriteTexture(Path.Combine(content, block.Name + ".xnb"), block);
            }
            WriteTexture(Path.Combine(content, "Sparkle-1.xnb"), new Sprite("Sparkle-1", 8, 8, Rgba(255, 255, 220)));
            WriteTexture(Path.Combine(content, "Sparkle-2.xnb"), new Sprite("Sparkle-2", 8, 8, Rgba(200, 230, 255)));
        }

        /// <summary>
        /// SSS- and the initials of the level name, e.g. SSS-TGR for The Glow Room.
        /// </summary>
        static string LevelSheetName(string levelName)
        {
            // Level names must use single spaces, because a double space yields an empty word with
            // no first character, and that throws.
            return "SSS-" + new string(levelName.Split(' ').Select(word => word[0]).ToArray());
        }

        /// <summary>
        /// Every block image and frame in the definitions, coloured by the block's Name, and a
        /// colour-blind mark per Name.
        /// </summary>
        static List<Sprite> BlockSprites(XmlDocument levels)
        {
            // Keyed by image name, so blocks that share an image yield one sprite. For main and
            // variant images the last block wins, while an animation frame keeps its first
            // definition.
            Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
            foreach (XmlNode block in levels.SelectNodes("//PossibleBlocks/Block"))
            {
                string name = block.SelectSingleNode("Name").InnerText;
                // A Name missing from NameColours throws KeyNotFoundException and stops all
                // generation.
                uint colour = NameColours[name];
                // Any Type other than Normal counts as a power block. Its main image and animation
                // frames get a dark 8-pixel frame.
                bool power = block.SelectSingleNode("Type").InnerText != "Normal";
                uint border = power ? Rgba(40, 40, 40) : colour;
                int borderWidth = power ? 8 : 0;

                sprites[block.SelectSingleNode("ImagePath").InnerText] = new Sprite(block.SelectSingleNode("ImagePath").InnerText, 30, 30, colour) { Border = border, BorderWidth = borderWidth };
                foreach (string variant in new[] { "ImagePathRight", "ImagePathLeft" })
                {
                    string image = block.SelectSingleNode(variant).InnerText;
                    // The right and left variants share a grey 2-pixel frame. The active image
                    // gets a white 3-pixel frame.
                    sprites[image] = new Sprite(image, 30, 30, colour) { Border = Rgba(150, 150, 150), BorderWidth = 2 };
                }
                string active = block.SelectSingleNode("ImagePathActive").InnerText;
                sprites[active] = new Sprite(active, 30, 30, colour) { Border = Rgba(255, 255, 255), BorderWidth = 3 };
                foreach (XmlNode frame in block.SelectNodes("Animation/Frame"))
                {
                    // A name already in the dictionary, whether a frame or a main image, is kept
                    // as it is.
                    if (!sprites.ContainsKey(frame.InnerText))
                    {
                        sprites[frame.InnerText] = new Sprite(frame.InnerText, 30, 30, Lighter(colour)) { Border = border, BorderWidth = borderWidth };
                    }
                }
                // The mark corner is the Name's position among NameColours' keys, wrapped to four,
                // so from the fifth Name on the corners repeat.
                sprites["ColorBlind-" + name] = new Sprite("ColorBlind-" + name, 30, 30, Rgba(255, 255, 255)) { MarkCorner = NameColours.Keys.ToList().IndexOf(name) % 4 };
            }
            return sprites.Values.ToList();
        }

        /// <summary>
        /// Packs the sprites in rows, each with a one pixel edge of its own colour so that
        /// filtering never reaches a neighbour, and writes the sheet.
        /// </summary>
        static void Sheet(string content, string sheetName, params Sprite[] sprites)
        {
            const int maximumWidth = 1024;
            int x = 0, y = 0, rowHeight = 0, sheetWidth = 0;
            Dictionary<Sprite, (int X, int Y)> places = new Dictionary<Sprite, (int X, int Y)>();
            foreach (Sprite sprite in sprites)
            {
                // Each cell is the sprite plus a one-pixel edge on each side. For example, 66-wide
                // cells for 64-wide sprites fit 15 to a row (990 pixels), and the 16th would pass
                // 1024, so it starts a new row.
                if (x + sprite.Width + 2 > maximumWidth)
                {
                    x = 0;
                    y += rowHeight;
                    rowHeight = 0;
                }
                // Records the sprite's own top-left corner, one pixel in from the cell's corner.
                places[sprite] = (x + 1, y + 1);
                x += sprite.Width + 2;
                sheetWidth = Math.Max(sheetWidth, x);
                rowHeight = Math.Max(rowHeight, sprite.Height + 2);
            }
            // The sheet is as wide as its widest row and ends after the last row.
            int height = y + rowHeight;

            uint[] pixels = new uint[sheetWidth * height];
            foreach (Sprite sprite in sprites)
            {
                (int left, int top) = places[sprite];
                for (int py = -1; py <= sprite.Height; py++)
                {
                    for (int px = -1; px <= sprite.Width; px++)
                    {
                        // Clamping fills the edge ring from the nearest real pixel: px −1 copies
                        // column 0, px Width copies column Width − 1, and the ring's corners copy
                        // the sprite's corners.
                        pixels[(top + py) * sheetWidth + left + px] = sprite.Pixel(Math.Clamp(px, 0, sprite.Width - 1), Math.Clamp(py, 0, sprite.Height - 1));
                    }
                }
            }

            using (BinaryWriter writer = XnbWriter(Path.Combine(content, sheetName + ".xnb"), SpriteSheetReader, Texture2DReader))
            {
                // Type reader indices count from 1 into the list above: 1 starts the sprite sheet
                // and 2 tags the texture embedded in it.
                writer.Write7BitEncodedInt(1);
                writer.Write7BitEncodedInt(2);
                WriteTextureData(writer, sheetWidth, height, pixels);
                // After the texture come the sprite count, then for each sprite in argument order
                // its name, inner x and y, width and height.
                writer.Write(sprites.Length);
                foreach (Sprite sprite in sprites)
                {
                    writer.Write(sprite.Name);
                    writer.Write(places[sprite].X);
                    writer.Write(places[sprite].Y);
                    writer.Write(sprite.Width);
                    writer.Write(sprite.Height);
                }
                FinishXnb(writer);
            }
        }

        static void WriteTexture(string path, Sprite sprite)
        {
            uint[] pixels = new uint[sprite.Width * sprite.Height];
            for (int i = 0; i < pixels.Length; i++)
            {
                // Row-major: index i is pixel (i % Width, i / Width).
                pixels[i] = sprite.Pixel(i % sprite.Width, i / sprite.Width);
            }
            using (BinaryWriter writer = XnbWriter(path, Texture2DReader))
            {
                // Index 1 is the only reader in this file, Texture2DReader.
                writer.Write7BitEncodedInt(1);
                WriteTextureData(writer, sprite.Width, sprite.Height, pixels);
                FinishXnb(writer);
            }
        }

        /// <summary>
        /// Texture2D as its reader takes it: Color format, one level of RGBA bytes.
        /// </summary>
        static void WriteTextureData(BinaryWriter writer, int width, int height, uint[] pixels)
        {
            // Color format, width, height, one mip level, then that level's byte count at 4 bytes
            // per pixel.
            writer.Write(0);
            writer.Write(width);
            writer.Write(height);
            writer.Write(1);
            writer.Write(pixels.Length * 4);
            foreach (uint pixel in pixels)
            {
                writer.Write(pixel);
            }
        }

        #endregion

        #region XNB container

        /// <summary>
        /// Opens an uncompressed Windows XNB and writes its header and type reader list; the
        /// caller writes the asset, then FinishXnb fills in the length.
        /// </summary>
        static BinaryWriter XnbWriter(string path, params string[] readers)
        {
            // Creates the target folder if it is missing.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            BinaryWriter writer = new BinaryWriter(File.Create(path), Encoding.UTF8);
            // The four signature bytes are followed by the version and flag bytes, then an int
            // that FinishXnb overwrites with the file size.
            writer.Write(Encoding.ASCII.GetBytes("XNBw"));
            writer.Write((byte)5);
            writer.Write((byte)0);
            writer.Write(0);
            writer.Write7BitEncodedInt(readers.Length);
            foreach (string reader in readers)
            {
                writer.Write(reader);
                // Each reader is listed with version 0.
                writer.Write(0);
            }
            // No shared resources follow the primary asset.
            writer.Write7BitEncodedInt(0);
            return writer;
        }

        static void FinishXnb(BinaryWriter writer)
        {
            // Nothing follows the asset, so the current position is the file length. It belongs at
            // byte 6, right after the signature, version and flags. This must run last, before the
            // writer is disposed.
            int length = (int)writer.BaseStream.Position;
            writer.Seek(6, SeekOrigin.Begin);
            writer.Write(length);
        }

        #endregion

        #region Effects

        /// <summary>
        /// MGFX data with no shaders: float parameters, one technique with one pass that sets
        /// nothing, so SpriteBatch's own shaders draw. The key must differ between effects.
        /// </summary>
        static void WriteEffect(string path, int effectKey, string[] parameters, int columns)
        {
            // Built in memory first, because the XNB stores the effect's byte length before its
            // bytes.
            MemoryStream effect = new MemoryStream();
            // leaveOpen keeps the memory stream readable after this writer is disposed.
            using (BinaryWriter mgfx = new BinaryWriter(effect, Encoding.UTF8, true))
            {
                mgfx.Write(Encoding.ASCII.GetBytes("MGFX"));
                mgfx.Write((byte)10);
                mgfx.Write((byte)0);
                mgfx.Write(effectKey);
                mgfx.Write(0);
                mgfx.Write(0);
                mgfx.Write(parameters.Length);
                foreach (string parameter in parameters)
                {
                    // The first byte flags a parameter with more than one column. Each parameter
                    // then stores one zero float per column as its starting value.
                    mgfx.Write((byte)(columns > 1 ? 1 : 0));
                    mgfx.Write((byte)3);
                    mgfx.Write(parameter);
                    mgfx.Write("");
                    mgfx.Write(0);
                    mgfx.Write((byte)1);
                    mgfx.Write((byte)columns);
                    mgfx.Write(0);
                    mgfx.Write(0);
                    for (int i = 0; i < columns; i++)
                    {
                        mgfx.Write(0f);
                    }
                }
                // One technique, Placeholder, with a single pass, P0.
                mgfx.Write(1);
                mgfx.Write("Placeholder");
                mgfx.Write(0);
                mgfx.Write(1);
                mgfx.Write("P0");
                mgfx.Write(0);
                mgfx.Write(-1);
                mgfx.Write(-1);
                mgfx.Write(false);
                mgfx.Write(false);
                mgfx.Write(false);
                // The MGFX data closes with its signature again.
                mgfx.Write(Encoding.ASCII.GetBytes("MGFX"));
            }

            using (BinaryWriter writer = XnbWriter(path, EffectReader))
            {
                writer.Write7BitEncodedInt(1);
                // The MGFX bytes are stored behind their length, under reader index 1.
                writer.Write((int)effect.Length);
                writer.Write(effect.ToArray());
                FinishXnb(writer);
            }
        }

        #endregion

        #region XACT audio

        /// <summary>
        /// Samples per second for every silent wave. At 16-bit mono, one second takes 22050 bytes.
        /// </summary>
        const int SampleRate = 11025;

        /// <summary>
        /// The global settings (three categories), a sound bank of simple cues and a wave bank
        /// holding one silent 16-bit mono wave per cue: a second for music, a tenth for effects.
        /// </summary>
        static void WriteAudio(string audio, XmlDocument levels)
        {
            // Cue categories below are indices into this array: 1 is Music and 2 is SFX.
            string[] categories = { "Default", "Music", "SFX" };
            // Seconds10 is the wave length in tenths of a second: 10 for music cues and 1 for
            // effects.
            List<(string Cue, int Category, int Seconds10)> cues = new List<(string Cue, int Category, int Seconds10)>
            {
                ("TheTitleMenu", 1, 10), ("OptionsMenu", 1, 10),
                ("molotov_break", 2, 1), ("molotov_break2", 2, 1), ("chainsaw_break", 2, 1)
            };
            foreach (XmlNode name in levels.SelectNodes("/LevelDefinitions/Level/Name"))
            {
                // Each level adds a music cue named after it without spaces and an effect cue with
                // Block appended, such as TheGlowRoom and TheGlowRoomBlock.
                cues.Add((name.InnerText.Replace(" ", ""), 1, 10));
                cues.Add((name.InnerText.Replace(" ", "") + "Block", 2, 1));
            }
            Directory.CreateDirectory(audio);

            using (BinaryWriter xgs = new BinaryWriter(File.Create(Path.Combine(audio, "resistanceBlocks_AudioBank.xgs"))))
            {
                // The header written before the category records is 77 bytes: 33 bytes of fields
                // and eleven 4-byte offsets.
                const int categoriesOffset = 77;
                // Each category record below takes 10 bytes, so with three categories the names
                // start at byte 107.
                int namesOffset = categoriesOffset + categories.Length * 10;
                xgs.Write(Encoding.ASCII.GetBytes("XGSF"));
                xgs.Write((ushort)0);
                xgs.Write((ushort)42);
                xgs.Write((ushort)0);
                xgs.Write(0);
                xgs.Write(0);
                xgs.Write((byte)1);
                xgs.Write((ushort)categories.Length);
                xgs.Write((ushort)0);
                xgs.Write((ushort)0);
                xgs.Write((ushort)0);
                xgs.Write((ushort)0);
                xgs.Write((ushort)0);
                xgs.Write((ushort)0);
                foreach (int offset in new[] { categoriesOffset, namesOffset, 0, 0, 0, 0, namesOffset, namesOffset, 0, 0, 0 })
                {
                    xgs.Write(offset);
                }
                foreach (string category in categories)
                {
                    xgs.Write((byte)0xff);
                    xgs.Write((ushort)0);
                    xgs.Write((ushort)0);
                    xgs.Write((byte)0);
                    xgs.Write((ushort)0);
                    xgs.Write((byte)0xb4);
                    xgs.Write((byte)3);
                }
                foreach (string category in categories)
                {
                    // Names are stored as null-terminated ASCII, in the same order as the records.
                    xgs.Write(Encoding.ASCII.GetBytes(category + "\0"));
                }
            }

            using (BinaryWriter xsb = new BinaryWriter(File.Create(Path.Combine(audio, "Sound Bank.xsb"))))
            {
                byte[] cueNames = Encoding.ASCII.GetBytes(string.Concat(cues.Select(c => c.Cue + "\0")));
                // The 74 bytes before the wave bank name are 34 bytes of fields plus ten 4-byte
                // offsets. The name itself takes 64 bytes.
                const int waveBankNamesOffset = 74;
                int cueNamesOffset = waveBankNamesOffset + 64;
                int simpleCuesOffset = cueNamesOffset + cueNames.Length;
                // Each simple cue takes 5 bytes (a byte and an offset) and each sound 12 bytes, so
                // cue i's sound starts at soundsOffset + 12i.
                int soundsOffset = simpleCuesOffset + cues.Count * 5;
                xsb.Write(Encoding.ASCII.GetBytes("SDBK"));
                xsb.Write((ushort)0);
                xsb.Write((ushort)43);
                xsb.Write((ushort)0);
                xsb.Write(0);
                xsb.Write(0);
                xsb.Write((byte)1);
                xsb.Write((ushort)cues.Count);
                xsb.Write((ushort)0);
                xsb.Write((ushort)0);
                xsb.Write((ushort)cues.Count);
                xsb.Write((byte)1);
                xsb.Write((ushort)cues.Count);
                xsb.Write((ushort)cueNames.Length);
                xsb.Write((ushort)0);
                foreach (int offset in new[] { simpleCuesOffset, 0, cueNamesOffset, 0, 0, 0, waveBankNamesOffset, 0, 0, soundsOffset })
                {
                    xsb.Write(offset);
                }
                // The name is padded with nulls to 64 bytes, and the wave bank below stores the
                // same name.
                xsb.Write(Encoding.ASCII.GetBytes("Wave Bank".PadRight(64, '\0')));
                xsb.Write(cueNames);
                for (int i = 0; i < cues.Count; i++)
                {
                    xsb.Write((byte)0);
                    xsb.Write(soundsOffset + i * 12);
                }
                for (int i = 0; i < cues.Count; i++)
                {
                    xsb.Write((byte)0);
                    xsb.Write((ushort)cues[i].Category);
                    xsb.Write((byte)0xb4);
                    xsb.Write((short)0);
                    xsb.Write((byte)0);
                    xsb.Write((ushort)0);
                    // Using i as the wave index ties cue i to the i-th wave, since the wave bank
                    // lists one wave per cue in the order of cues.
                    xsb.Write((ushort)i);
                    xsb.Write((byte)0);
                }
            }

            using (BinaryWriter xwb = new BinaryWriter(File.Create(Path.Combine(audio, "Wave Bank.xwb"))))
            {
                // The 52 bytes of header before the bank data are the signature, two ints and ten
                // ints. The bank data itself is 84 bytes: two ints, the 64-byte name and three
                // ints.
                const int bankDataOffset = 52, bankDataLength = 84;
                int entriesOffset = bankDataOffset + bankDataLength;
                int dataOffset = entriesOffset + cues.Count * 24;
                // A music cue takes 11025 × 10 / 10 × 2 = 22050 bytes. An effect takes 11025 × 1 /
                // 10 = 1102 samples, or 2204 bytes, since the division drops the half sample.
                int[] lengths = cues.Select(c => SampleRate * c.Seconds10 / 10 * 2).ToArray();
                xwb.Write(Encoding.ASCII.GetBytes("WBND"));
                xwb.Write(46);
                xwb.Write(44);
                // The data region starts right after the 24-byte entries, and its length is the
                // sum of all wave lengths.
                foreach (int value in new[] { bankDataOffset, bankDataLength, entriesOffset, cues.Count * 24, 0, 0, 0, 0, dataOffset, lengths.Sum() })
                {
                    xwb.Write(value);
                }
                xwb.Write(0);
                xwb.Write(cues.Count);
                xwb.Write(Encoding.ASCII.GetBytes("Wave Bank".PadRight(64, '\0')));
                xwb.Write(24);
                xwb.Write(0);
                xwb.Write(4);
                int fileOffset = 0;
                foreach (int length in lengths)
                {
                    xwb.Write(0);
                    xwb.Write(0 | 1 << 2 | SampleRate << 5 | 2 << 23);
                    // Each wave starts where the previous one ended, counted from the start of the
                    // data region.
                    xwb.Write(fileOffset);
                    xwb.Write(length);
                    xwb.Write(0);
                    xwb.Write(0);
                    fileOffset += length;
                }
                // Zero bytes make every wave silent, and fileOffset now equals the total length
                // written in the header.
                xwb.Write(new byte[fileOffset]);
            }
        }

        #endregion
    }
}
