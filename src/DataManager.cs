/*
 * Each table is parsed only when one of its getters is first called, and from then on it stays in
 * memory for the life of the singleton. A getter calls a lazy property, which builds a Rows<T>
 * from the text that ReadTable returns. Rows<T> uses reflection to match header names to the
 * public fields of the row class, fills a list in file order and builds a dictionary keyed by the
 * Id field. Each *Table wrapper shares the list of its Rows instead of copying it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// The config tables. Each table is read once, the first time it is asked for, from its name with
/// .bytes in ResTxt: the copy an update left in persistentDataPath when there is one, else the one
/// in Resources. The rows are shared objects: every getter hands out the same instances, and an
/// unknown id gives null.
/// </summary>
public class DataManager : Singleton<DataManager>
{
    /// <summary>
    /// Base names of the table files, each read from the name with .bytes.
    /// </summary>
    public static string[] TXT_NAME_ARRAY = { "ItemConfig", "HeroConfig", "SkillConfig", "BattleSkillConfig", "SceneConfig",
                                              "MonsterConfig", "BuffConfig", "ChengjiuConfig", "ShiLianConfig", "LanguageConfig" };

    /// <summary>
    /// Each of these stays null until its property is first read. The table is never read again
    /// afterwards, so a file that changes on disk later is not picked up.
    /// </summary>
    private Rows<ItemConfig> items;
    private Rows<HeroConfig> heroes;
    private Rows<SkillConfig> skills;
    private Rows<BattleSkillConfig> battleSkills;
    private Rows<SceneConfig> scenes;
    private Rows<MonsterConfig> monsters;
    private Rows<BuffConfig> buffs;
    private Rows<ChengjiuConfig> chengjius;
    private Rows<ShiLianConfig> shilians;
    private Rows<LanguageConfig> languages;

    /// <summary>
    /// The Data of each wrapper is the same list object as the matching Rows.Data. Any edit made
    /// through a wrapper shows up in the Get...List results, but byId does not change, so Get still
    /// answers from the rows as they were first parsed.
    /// </summary>
    private ItemConfigTable itemTable;
    private SkillConfigTable skillTable;
    private BattleSkillConfigTable battleSkillTable;
    private SceneConfigTable sceneTable;
    private LanguageConfigTable languageTable;

    /// <summary>
    /// The first read of this property loads and parses the whole file. All ten properties work
    /// this way.
    /// </summary>
    private Rows<ItemConfig> Items
    {
        get
        {
            if (items == null)
            {
                items = new Rows<ItemConfig>("ItemConfig");
            }
            return items;
        }
    }

    private Rows<HeroConfig> Heroes
    {
        get
        {
            if (heroes == null)
            {
                heroes = new Rows<HeroConfig>("HeroConfig");
            }
            return heroes;
        }
    }

    private Rows<SkillConfig> Skills
    {
        get
        {
            if (skills == null)
            {
                skills = new Rows<SkillConfig>("SkillConfig");
            }
            return skills;
        }
    }

    private Rows<BattleSkillConfig> BattleSkills
    {
        get
        {
            if (battleSkills == null)
            {
                battleSkills = new Rows<BattleSkillConfig>("BattleSkillConfig");
            }
            return battleSkills;
        }
    }

    private Rows<SceneConfig> Scenes
    {
        get
        {
            if (scenes == null)
            {
                scenes = new Rows<SceneConfig>("SceneConfig");
            }
            return scenes;
        }
    }

    private Rows<MonsterConfig> Monsters
    {
        get
        {
            if (monsters == null)
            {
                monsters = new Rows<MonsterConfig>("MonsterConfig");
            }
            return monsters;
        }
    }

    private Rows<BuffConfig> Buffs
    {
        get
        {
            if (buffs == null)
            {
                buffs = new Rows<BuffConfig>("BuffConfig");
            }
            return buffs;
        }
    }

    private Rows<ChengjiuConfig> Chengjius
    {
        get
        {
            if (chengjius == null)
            {
                chengjius = new Rows<ChengjiuConfig>("ChengjiuConfig");
            }
            return chengjius;
        }
    }

    private Rows<ShiLianConfig> ShiLians
    {
        get
        {
            if (shilians == null)
            {
                shilians = new Rows<ShiLianConfig>("ShiLianConfig");
            }
            return shilians;
        }
    }

    private Rows<LanguageConfig> Languages
    {
        get
        {
            if (languages == null)
            {
                languages = new Rows<LanguageConfig>("LanguageConfig");
            }
            return languages;
        }
    }

    /// <summary>
    /// This returns null for an id that no row carries. An id of 0 can only match if a row sets Id
    /// to 0 or leaves the Id cell empty.
    /// </summary>
    public ItemConfig GetItemConfig(int id)
    {
        return Items.Get(id);
    }

    public HeroConfig GetHeroData(int id)
    {
        return Heroes.Get(id);
    }

    public SkillConfig GetSkillConfig(int id)
    {
        return Skills.Get(id);
    }

    public BattleSkillConfig GetBattleSkillConfig(int id)
    {
        return BattleSkills.Get(id);
    }

    /// <summary>
    /// mapId is matched against the Id column of SceneConfig, like every other getter here.
    /// </summary>
    public SceneConfig GetSceneConfig(int mapId)
    {
        return Scenes.Get(mapId);
    }

    public MonsterConfig GetMonsterConfig(int id)
    {
        return Monsters.Get(id);
    }

    public BuffConfig GetBuffData(int id)
    {
        return Buffs.Get(id);
    }

    public ChengjiuConfig GetChengjiuConfig(int id)
    {
        return Chengjius.Get(id);
    }

    /// <summary>
    /// All achievements in file order.
    /// </summary>
    public List<ChengjiuConfig> GetChengjiuList()
    {
        // This is the live list, not a copy. Sorting or removing items in it changes what every
        // later caller sees.
        return Chengjius.Data;
    }

    public ShiLianConfig GetShiLianConfig(int layer)
    {
        return ShiLians.Get(layer);
    }

    public LanguageConfig GetLanguageConfig(int id)
    {
        return Languages.Get(id);
    }

    /// <summary>
    /// All heroes in file order.
    /// </summary>
    public List<HeroConfig> GetHeroList()
    {
        return Heroes.Data;
    }

    public ItemConfigTable GetItemTable()
    {
        if (itemTable == null)
        {
            // The wrapper is built once and then handed to every caller.
            itemTable = new ItemConfigTable();
            itemTable.Data = Items.Data;
        }
        return itemTable;
    }

    public BattleSkillConfigTable GetBattleSkillConfigTable()
    {
        if (battleSkillTable == null)
        {
            battleSkillTable = new BattleSkillConfigTable();
            battleSkillTable.Data = BattleSkills.Data;
        }
        return battleSkillTable;
    }

    public SceneConfigTable GetSceneConfigTable()
    {
        if (sceneTable == null)
        {
            sceneTable = new SceneConfigTable();
            sceneTable.Data = Scenes.Data;
        }
        return sceneTable;
    }

    public SkillConfigTable GetSkillConfigTable()
    {
        if (skillTable == null)
        {
            skillTable = new SkillConfigTable();
            skillTable.Data = Skills.Data;
        }
        return skillTable;
    }

    public LanguageConfigTable GetLanguageTable()
    {
        if (languageTable == null)
        {
            languageTable = new LanguageConfigTable();
            languageTable.Data = Languages.Data;
        }
        return languageTable;
    }

    /// <summary>
    /// Returns the text of a table: the updated copy under persistentDataPath/android/ResTxt when it
    /// exists, else the TextAsset ResTxt/name from Resources, else "" (logged).
    /// </summary>
    static string ReadTable(string name)
    {
        // The updated copy takes priority whenever the file exists. Its name keeps the .bytes
        // extension because it is a plain file read straight from disk.
        string path = FilePath.GetDataFilePath("ResTxt/" + name + ".bytes");
        if (FileUtils.FileExists(path))
        {
            return FileUtils.LoadStringFile(path);
        }
        // Resources.Load takes the path without its extension.
        TextAsset asset = Resources.Load("ResTxt/" + name) as TextAsset;
        if (asset == null)
        {
            Debug.LogError("DataManager table not found name=" + name);
            // An empty string produces a Rows with no rows, so every Get on that table returns
            // null and its list is empty.
            return "";
        }
        return asset.text;
    }

    /// <summary>
    /// The rows of one table, in file order and by Id. The text is tab-separated: the first line
    /// names the fields of T, each further line is a row; list cells are comma-separated and enums
    /// are stored as their numbers.
    /// </summary>
    class Rows<T> where T : class, new()
    {
        public List<T> Data = new List<T>();
        private Dictionary<int, T> byId = new Dictionary<int, T>();

        public Rows(string name)
        {
            // Lines are split on '\n' and each '\r' is trimmed below, so files with either LF or
            // CRLF line endings parse the same.
            string[] lines = ReadTable(name).Split('\n');
            // If T has no Id field, byId stays empty and Get always returns null, although Data
            // still holds the rows.
            FieldInfo idField = typeof(T).GetField("Id");
            FieldInfo[] columns = null;
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                // Blank lines are skipped everywhere, including any that come before the header.
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                string[] cells = line.Split('\t');
                // The first line that is not blank is treated as the header and never becomes a
                // row.
                if (columns == null)
                {
                    columns = new FieldInfo[cells.Length];
                    for (int c = 0; c < cells.Length; c++)
                    {
                        // A UTF-8 byte order mark can come in front of the first header cell, and
                        // it would otherwise stop that field from matching.
                        string fieldName = cells[c].Trim().TrimStart('\uFEFF');
                        // GetField matches only public fields, with case-sensitive names.
                        columns[c] = typeof(T).GetField(fieldName);
                        if (columns[c] == null)
                        {
                            // A column with no matching field is logged here, then its cells are
                            // skipped in every row.
                            Debug.LogError("DataManager " + name + " has no field " + fieldName);
                        }
                    }
                    continue;
                }
                T row = new T();
                for (int c = 0; c < columns.Length; c++)
                {
                    if (columns[c] != null)
                    {
                        // A row shorter than the header gets "" for each missing cell. That
                        // becomes 0, an empty list or an empty string.
                        string cell = c < cells.Length ? cells[c] : "";
                        // i + 1 is the 1-based line number in the file, with blank lines counted.
                        columns[c].SetValue(row, Parse(columns[c].FieldType, cell, name, i + 1));
                    }
                }
                // Lists that have no column stay empty rather than null.
                foreach (FieldInfo field in typeof(T).GetFields())
                {
                    // String fields can stay null; any other field that no column filled is set to
                    // a new instance, which for a List field means an empty list.
                    if (field.GetValue(row) == null && field.FieldType != typeof(string))
                    {
                        field.SetValue(row, Activator.CreateInstance(field.FieldType));
                    }
                }
                Data.Add(row);
                if (idField != null)
                {
                    // The Id value is unboxed as an int. When two rows share an Id, the later one
                    // replaces the earlier in byId, but both stay in Data.
                    byId[(int)idField.GetValue(row)] = row;
                }
            }
        }

        public T Get(int id)
        {
            T row;
            // When the id is missing, TryGetValue leaves row as null.
            byId.TryGetValue(id, out row);
            return row;
        }

        static object Parse(Type type, string cell, string name, int line)
        {
            if (type == typeof(string))
            {
                // String cells are not trimmed, so spaces around the text are kept.
                return cell;
            }
            cell = cell.Trim();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                // Each element is parsed with the list's element type. For example, "1,,3" splits
                // into "1", "" and "3" and gives [1, 0, 3], while an empty cell gives an empty
                // list.
                IList list = (IList)Activator.CreateInstance(type);
                if (cell.Length > 0)
                {
                    string[] parts = cell.Split(',');
                    for (int i = 0; i < parts.Length; i++)
                    {
                        list.Add(Parse(type.GetGenericArguments()[0], parts[i], name, line));
                    }
                }
                return list;
            }
            if (type == typeof(float))
            {
                float f = 0;
                // The invariant culture makes "1.5" parse the same on any device locale. When
                // parsing fails, the value is logged and f becomes 0.
                if (cell.Length > 0 && !float.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                {
                    Debug.LogError("DataManager " + name + " line " + line + " bad number " + cell);
                }
                return f;
            }
            int n = 0;
            // An int column with "1.5" in it fails here, is logged and gives 0.
            if (cell.Length > 0 && !int.TryParse(cell, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
            {
                Debug.LogError("DataManager " + name + " line " + line + " bad number " + cell);
            }
            // Every type that is not a string, list or float lands here and is handled as an int
            // or an enum.
            if (type.IsEnum)
            {
                // Enum.ToObject accepts numbers that no member is defined for, so an out-of-range
                // cell still loads.
                return Enum.ToObject(type, n);
            }
            return n;
        }
    }
}
