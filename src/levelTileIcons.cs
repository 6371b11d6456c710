/*
 * Builds a 23 by 9 grid of icons plus a matching grid of overlay icons, then redraws both from a
 * comma-separated level string so they picture that level's cells. Start must run first: it
 * creates both grids as children of this object and gives the grid a default scale and position.
 * UpdateTiles splits the string into five fields per cell and finds the bounding box of cells
 * whose first field is positive. It then centres and scales the whole grid to fit that box, and
 * picks each icon's texture offset from the cell's fields, showing or hiding its overlay. A string
 * with the wrong field count blanks every icon instead, and some cell types also set usingDLC on
 * userLevelMenuScript.
 */
using System;
using UnityEngine;

[Serializable]
public class levelTileIcons : MonoBehaviour
{
    /// <summary>
    /// Prefab cloned for every base icon and every overlay; each clone chooses its picture only by
    /// the offset it gets into its "_MainTex" texture.
    /// </summary>
    public GameObject icon;
    /// <summary>
    /// Base icons indexed [column, row], 23 columns by 9 rows. Start creates them and UpdateTiles
    /// moves and retextures them, so UpdateTiles needs Start to have run first.
    /// </summary>
    public GameObject[,] icons;
    /// <summary>
    /// Overlay icons with the same [column, row] layout as icons but at z = -1. They are shown only
    /// for cells that need a second picture on top of the base one.
    /// </summary>
    public GameObject[,] iconExtras;
    /// <summary>
    /// Fields of the most recent level string, five per cell. Start sizes it to 1036, but
    /// UpdateTiles replaces the reference with whatever Split returns.
    /// </summary>
    public string[] tileData;
    public GameObject crateIcons;
    /// <summary>
    /// Gets usingDLC = true whenever UpdateTiles meets a cell of type 12 to 25.
    /// </summary>
    public userLevelMenu userLevelMenuScript;

    public virtual void Start()
    {
        // Cell (x, y) is placed at (0.78 * x, 1.37 * y), so columns are 0.78 units apart and rows
        // 1.37; UpdateTiles reuses these spacings when it recentres the grid. Example: cell (2, 3)
        // starts at (1.56, 4.11, 0).
        this.icons = new GameObject[23, 9];
        int x = 0;

        Vector3 vector;
        while (x < 23)
        {
            int y = 0;
            while (y < 9)
            {
                this.icons[x, y] = (GameObject) UnityEngine.Object.Instantiate(this.icon, new Vector3(0.78f * x, 1.37f * y, 0), Quaternion.identity);
                // Turns the clone 180 degrees about y. eulerAngles is a Vector3 value, so it is
                // copied, changed and written back rather than edited in place.
                vector = this.icons[x, y].transform.eulerAngles;
                vector.y = 180;
                this.icons[x, y].transform.eulerAngles = vector;
                // Setting parent keeps the world position computed above, and from then on this
                // object's localScale and localPosition move and scale the whole grid together.
                this.icons[x, y].transform.parent = this.gameObject.transform;
                y++;
            }
            x++;
        }
        this.iconExtras = new GameObject[23, 9];
        x = 0;
        while (x < 23)
        {
            int y = 0;
            while (y < 9)
            {
                // Same cell spacing as the base icons, but one unit off on z, so each overlay
                // lines up over its own cell.
                this.iconExtras[x, y] = (GameObject) UnityEngine.Object.Instantiate(this.icon, new Vector3(0.78f * x, 1.37f * y, -1), Quaternion.identity);
                vector = this.iconExtras[x, y].transform.eulerAngles;
                vector.y = 180;
                this.iconExtras[x, y].transform.eulerAngles = vector;
                this.iconExtras[x, y].transform.parent = this.gameObject.transform;
                // Each overlay starts with this offset and stays active until UpdateTiles runs.
                // renderer.material gives every clone its own material instance, so offsets set
                // per cell do not change other cells.
                this.iconExtras[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.74933f, -0.656f));
                y++;
            }
            x++;
        }
        // Placeholder of the expected field count; UpdateTiles overwrites the reference.
        this.tileData = new string[1036];
        // Default grid scale and position before any level data arrives. UpdateTiles may set
        // localScale again, but it never changes this object's localPosition.
        this.transform.localScale = new Vector3(0.27f, 0.27f, 0.27f);
        // Each axis is written through a copy of localPosition, ending at (-2.05, 2.65, 0).
        vector = this.transform.localPosition;
        vector.x = -2.05f;
        this.transform.localPosition = vector;
        vector = this.transform.localPosition;
        vector.y = 2.65f;
        this.transform.localPosition = vector;
        vector = this.transform.localPosition;
        vector.z = 0;
        this.transform.localPosition = vector;
    }

    /// <summary>
    /// Redraws both grids from levelData, which holds five fields per cell in column-major order
    /// (all nine rows of column 0 first). Field 0 is the cell type, field 1 is read for type 9,
    /// field 2 for types 2, 3 and 4, and the second character of field 4 selects an overlay; field
    /// 3 is not read here. A wrong field count resets every icon. A field 0 that int.Parse cannot
    /// read throws before any icon is touched.
    /// </summary>
    public virtual void UpdateTiles(string levelData)
    {
        // index walks the flat field array; each cell owns five consecutive fields, so cell (column
        // c, row r) starts at (c * 9 + r) * 5.
        int index = 0;
        // The bounds start inverted, with min at the last index and max at 0, so the first filled
        // cell sets all four. If no cell is filled they stay inverted; the scale choice below
        // handles that case.
        int minColumn = 22;
        int maxColumn = 0;
        int minRow = 8;
        int maxRow = 0;
        // Shift for every icon that puts the centre of the filled bounds at the grid's origin.
        float offsetX = 0f;
        float offsetY = 0f;
        // Split keeps empty entries, so a trailing comma yields an empty last field that still
        // counts toward the length.
        this.tileData = levelData.Split(new char[] { ',' });
        // 1036 is one more than 23 * 9 * 5 = 1035, so the string is expected to end with
        // one extra field, such as a trailing comma.
        if (this.tileData.Length == 1036)
        {
            int x = 0;
            while (x < 23)
            {
                int y = 0;
                while (y < 9)
                {
                    // Only field 0 takes part in the bounds, and a value of 0 or less leaves the
                    // cell out. int.Parse throws on a field that is not an integer, including an
                    // empty one.
                    if (int.Parse(this.tileData[index]) > 0)
                    {
                        if (y < minRow)
                        {
                            minRow = y;
                        }
                        if (y > maxRow)
                        {
                            maxRow = y;
                        }
                        if (x < minColumn)
                        {
                            minColumn = x;
                        }
                        if (x > maxColumn)
                        {
                            maxColumn = x;
                        }
                    }
                    // Skips the cell's other four fields to reach the next cell's type.
                    index += 5;
                    y++;
                }
                x++;
            }
            index = 0;
            // Example: filled columns 3 to 7 give (7 + 3) / 2 * -0.78 = -3.9, so column 5, at 0.78
            // * 5 = 3.9, lands at x = 0. With no filled cell the bounds stay 22/0 and 8/0, which
            // gives offsets of -8.58 and -5.48 and centres the full grid.
            offsetX = ((maxColumn + minColumn) / 2f) * -0.78f;
            offsetY = ((maxRow + minRow) / 2f) * -1.37f;
            // Compares width against height to decide which one limits the fit; (maxRow - minRow)
            // + 1.5 is the row count plus 0.5. Example: 10 columns by 3 rows gives 40 > 3.5 * 7 +
            // 7 = 31.5, so the width table is used (scale 0.47). 5 columns by 3 rows gives 20,
            // which is not above 31.5, so the height table is used (scale 0.53).
            if (((maxColumn - minColumn) + 1) * 4 > (((maxRow - minRow) + 1.5f) * 7f) + 7f)
            {
                // Width table: the scale falls as the column count rises, and 1 and 2 columns
                // share 1.7.
                switch (((maxColumn - minColumn) + 1))
                {
                    case 1:
                    case 2:
                        this.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
                        break;

                    case 3:
                        this.transform.localScale = new Vector3(1.27f, 1.27f, 1.27f);
                        break;

                    case 4:
                        this.transform.localScale = new Vector3(1.01f, 1.01f, 1.01f);
                        break;

                    case 5:
                        this.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                        break;

                    case 6:
                        this.transform.localScale = new Vector3(0.74f, 0.74f, 0.74f);
                        break;

                    case 7:
                        this.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);
                        break;

                    case 8:
                        this.transform.localScale = new Vector3(0.578f, 0.578f, 0.578f);
                        break;

                    case 9:
                        this.transform.localScale = new Vector3(0.51f, 0.51f, 0.51f);
                        break;

                    case 10:
                        this.transform.localScale = new Vector3(0.47f, 0.47f, 0.47f);
                        break;

                    case 11:
                        this.transform.localScale = new Vector3(0.442f, 0.442f, 0.442f);
                        break;

                    case 12:
                        this.transform.localScale = new Vector3(0.41f, 0.41f, 0.41f);
                        break;

                    case 13:
                        this.transform.localScale = new Vector3(0.37f, 0.37f, 0.37f);
                        break;

                    case 14:
                        this.transform.localScale = new Vector3(0.34f, 0.34f, 0.34f);
                        break;

                    case 15:
                        this.transform.localScale = new Vector3(0.32f, 0.32f, 0.32f);
                        break;

                    case 16:
                        this.transform.localScale = new Vector3(0.31f, 0.31f, 0.31f);
                        break;

                    case 17:
                        this.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                        break;

                    case 18:
                        this.transform.localScale = new Vector3(0.28f, 0.28f, 0.28f);
                        break;

                    case 19:
                        this.transform.localScale = new Vector3(0.26f, 0.26f, 0.26f);
                        break;

                    case 20:
                        this.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
                        break;

                    case 21:
                        this.transform.localScale = new Vector3(0.23f, 0.23f, 0.23f);
                        break;

                    case 22:
                        this.transform.localScale = new Vector3(0.22f, 0.22f, 0.22f);
                        break;

                    case 23:
                        this.transform.localScale = new Vector3(0.21f, 0.21f, 0.21f);
                        break;
                }
            }
            else
            {
                // Height table for 1 to 9 rows. With no filled cell the width is -21 and the
                // height -7, so the test above is -84 > -38.5, which is false. This switch then
                // gets -7, matches no case, and the scale from the previous call (or 0.27 from
                // Start) stays.
                switch (((maxRow - minRow) + 1))
                {
                    case 1:
                        this.transform.localScale = new Vector3(0.97f, 0.97f, 0.97f);
                        break;

                    case 2:
                        this.transform.localScale = new Vector3(0.68f, 0.68f, 0.68f);
                        break;

                    case 3:
                        this.transform.localScale = new Vector3(0.53f, 0.53f, 0.53f);
                        break;

                    case 4:
                        this.transform.localScale = new Vector3(0.38f, 0.38f, 0.38f);
                        break;

                    case 5:
                        this.transform.localScale = new Vector3(0.28f, 0.28f, 0.28f);
                        break;

                    case 6:
                        this.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
                        break;

                    case 7:
                        this.transform.localScale = new Vector3(0.22f, 0.22f, 0.22f);
                        break;

                    case 8:
                        this.transform.localScale = new Vector3(0.19f, 0.19f, 0.19f);
                        break;

                    case 9:
                        this.transform.localScale = new Vector3(0.17f, 0.17f, 0.17f);
                        break;
                }
            }
            // Second pass over the cells. index was reset to 0 above, so this pass reads the same
            // five-field groups in the same column-major order as the bounds scan.
            x = 0;
            while (x < 23)
            {
                int y = 0;
                while (y < 9)
                {
                    // Set when the type branch shows the overlay itself, so the end of the loop
                    // does not hide it again.
                    bool overlayShown = false;
                    // Every icon moves by the same offsets, filled or not, so the whole 23 by 9
                    // grid shifts as one.
                    this.icons[x, y].transform.localPosition = new Vector3((0.78f * x) + offsetX, (1.37f * y) + offsetY, 0);
                    // Field 0 chooses the icon picture. A branch that sets no offset leaves the
                    // offset from the previous call in place, for example type 2 with a field 2
                    // other than 1, 0 or -1.
                    string str = this.tileData[index];
                    if (str != null)
                    {
                        // Type "1" uses the same offset that types 5, 6, 8 and 11 use as their
                        // base picture.
                        if (!(str == "1"))
                        {
                            if (str == "2")
                            {
                                // Types 2, 3 and 4 choose a picture by field 2, read as "1", "0"
                                // or "-1". For types 3 and 4, "1" and "0" share one picture; for
                                // type 2, each of the three values has its own.
                                string str2 = this.tileData[index + 2];
                                if (str2 != null)
                                {
                                    if (!(str2 == "1"))
                                    {
                                        if (!(str2 == "0"))
                                        {
                                            if (str2 == "-1")
                                            {
                                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0.336f));
                                            }
                                        }
                                        else
                                        {
                                            this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.09367f, 0.336f));
                                        }
                                    }
                                    else
                                    {
                                        this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.18733f, 0.172f));
                                    }
                                }
                            }
                            else if (str == "3")
                            {
                                str = this.tileData[index + 2];
                                if ((str == "1") || (str == "0"))
                                {
                                    this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.09367f, 0.172f));
                                }
                                else if (str == "-1")
                                {
                                    this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0.172f));
                                }
                            }
                            else if (str == "4")
                            {
                                str = this.tileData[index + 2];
                                if ((str == "1") || (str == "0"))
                                {
                                    this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.281f, 0.5f));
                                }
                                else if (str == "-1")
                                {
                                    this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.37467f, 0.5f));
                                }
                            }
                            else if (str == "5")
                            {
                                // Types 5, 6, 8 and 11 draw the type-1 base picture and turn on
                                // the overlay with their own offset at z = 0. If field 4 has two
                                // or more characters, the overlay block further down replaces that
                                // offset and moves the overlay to z = -1.
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.18733f, 0.336f));
                                this.iconExtras[x, y].active = true;
                                this.iconExtras[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.37467f, 0.336f));
                                this.iconExtras[x, y].transform.localPosition = new Vector3((0.78f * x) + offsetX, (1.37f * y) + offsetY, 0);
                                overlayShown = true;
                            }
                            else if (str == "6")
                            {
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.18733f, 0.336f));
                                this.iconExtras[x, y].active = true;
                                this.iconExtras[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.281f, 0.336f));
                                this.iconExtras[x, y].transform.localPosition = new Vector3((0.78f * x) + offsetX, (1.37f * y) + offsetY, 0);
                                overlayShown = true;
                            }
                            else if (str == "7")
                            {
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.09367f, 0.5f));
                            }
                            else if (str == "8")
                            {
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.18733f, 0.336f));
                                this.iconExtras[x, y].active = true;
                                this.iconExtras[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.18733f, 0.5f));
                                this.iconExtras[x, y].transform.localPosition = new Vector3((0.78f * x) + offsetX, (1.37f * y) + offsetY, 0);
                                overlayShown = true;
                            }
                            else if (str == "9")
                            {
                                // Type 9 chooses by field 1: "0" gives its own picture, and "1" to
                                // "8" step along one texture row at y = -0.164. Any other value
                                // leaves the offset as it was.
                                str = this.tileData[index + 1];
                                if (str != null)
                                {
                                    if (!(str == "0"))
                                    {
                                        if (str == "1")
                                        {
                                            this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.164f));
                                        }
                                        else if (str == "2")
                                        {
                                            this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.09367f, -0.164f));
                                        }
                                        else if (str == "3")
                                        {
                                            this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.18733f, -0.164f));
                                        }
                                        else if (str == "4")
                                        {
                                            this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.281f, -0.164f));
                                        }
                                        else if (str == "5")
                                        {
                                            this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.37467f, -0.164f));
                                        }
                                        else if (str == "6")
                                        {
                                            this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.4685f, -0.164f));
                                        }
                                        else if (str == "7")
                                        {
                                            this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.56217f, -0.164f));
                                        }
                                        else if (str == "8")
                                        {
                                            this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.656f, -0.164f));
                                        }
                                    }
                                    else
                                    {
                                        this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0.5f));
                                    }
                                }
                            }
                            else if (str == "10")
                            {
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.4685f, 0.5f));
                            }
                            else if (str == "11")
                            {
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.18733f, 0.336f));
                                this.iconExtras[x, y].active = true;
                                this.iconExtras[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.56217f, 0.5f));
                                this.iconExtras[x, y].transform.localPosition = new Vector3((0.78f * x) + offsetX, (1.37f * y) + offsetY, 0);
                                overlayShown = true;
                            }
                            else if (str == "12")
                            {
                                // Types 12 to 25 also set usingDLC. This method never sets it back
                                // to false, so a later level without these types does not clear it
                                // here.
                                this.userLevelMenuScript.usingDLC = true;
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.656f, 0.5f));
                            }
                            else if (str == "13")
                            {
                                this.userLevelMenuScript.usingDLC = true;
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.7497f, 0.5f));
                            }
                            else if (str == "14")
                            {
                                this.userLevelMenuScript.usingDLC = true;
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.8434f, 0.5f));
                            }
                            else if (str == "15")
                            {
                                this.userLevelMenuScript.usingDLC = true;
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.4685f, 0.336f));
                            }
                            else if (str == "16")
                            {
                                this.userLevelMenuScript.usingDLC = true;
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.56217f, 0.336f));
                            }
                            else if (str == "17")
                            {
                                this.userLevelMenuScript.usingDLC = true;
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.656f, 0.336f));
                            }
                            else if (str == "18")
                            {
                                this.userLevelMenuScript.usingDLC = true;
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.7497f, 0.336f));
                            }
                            else if (str == "19")
                            {
                                this.userLevelMenuScript.usingDLC = true;
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.8434f, 0.336f));
                            }
                            else if (str == "20")
                            {
                                this.userLevelMenuScript.usingDLC = true;
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.4685f, 0.172f));
                            }
                            else if (str == "21")
                            {
                                this.userLevelMenuScript.usingDLC = true;
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.56217f, 0.172f));
                            }
                            else if (str == "22")
                            {
                                this.userLevelMenuScript.usingDLC = true;
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.656f, 0.172f));
                            }
                            else if (str == "23")
                            {
                                this.userLevelMenuScript.usingDLC = true;
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.7497f, 0.172f));
                            }
                            else if (str == "24")
                            {
                                this.userLevelMenuScript.usingDLC = true;
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.8434f, 0.172f));
                            }
                            else if (str == "25")
                            {
                                this.userLevelMenuScript.usingDLC = true;
                                // Types 24 and 25 share the same offset.
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.8434f, 0.172f));
                            }
                            else
                            {
                                // Any other type, including "0", gets the default empty-cell
                                // picture; the edge block below may replace it for a "0" cell.
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.377f, 0.172f));
                            }
                        }
                        else
                        {
                            this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.18733f, 0.336f));
                        }
                    }
                    else
                    {
                        this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.377f, 0.172f));
                    }
                    // Empty cells next to a filled column get a half-width edge icon. 45 =
                    // 9 rows * 5 fields, so index ± 45 is the same row in the next or previous
                    // column.
                    if (this.tileData[index] == "0")
                    {
                        // Full scale first, so an edge icon's 0.25 width from an earlier preview
                        // does not stay on a cell that is no edge now.
                        this.icons[x, y].renderer.material.SetTextureScale("_MainTex", new Vector2(0.5f, 0.5f));
                        // The first and last columns check only their one inward neighbour, so index
                        // - 45 and index + 45 never index outside the array.
                        if (x == 0)
                        {
                            // Example: a "0" cell in column 0 whose neighbour in column 1 is
                            // filled reads index + 45 and shows the quarter-width picture at
                            // offset 0.32.
                            if (this.tileData[index + 45] != "0")
                            {
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.32f, 0.172f));
                                this.icons[x, y].renderer.material.SetTextureScale("_MainTex", new Vector2(0.25f, 0.5f));
                            }
                        }
                        else if (x == 22)
                        {
                            if (this.tileData[index - 45] != "0")
                            {
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.298f, 0.172f));
                                this.icons[x, y].renderer.material.SetTextureScale("_MainTex", new Vector2(0.25f, 0.5f));
                            }
                        }
                        else if (this.tileData[index - 45] != "0")
                        {
                            if (this.tileData[index + 45] != "0")
                            {
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.281f, 0.172f));
                                this.icons[x, y].renderer.material.SetTextureScale("_MainTex", new Vector2(0.5f, 0.5f));
                            }
                            else
                            {
                                this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.2975f, 0.172f));
                                this.icons[x, y].renderer.material.SetTextureScale("_MainTex", new Vector2(0.25f, 0.5f));
                            }
                        }
                        else if (this.tileData[index + 45] != "0")
                        {
                            this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.32f, 0.172f));
                            this.icons[x, y].renderer.material.SetTextureScale("_MainTex", new Vector2(0.25f, 0.5f));
                        }
                    }
                    else
                    {
                        // Filled cells always return to 0.5 by 0.5 scale, undoing any quarter
                        // width left from an earlier call.
                        this.icons[x, y].renderer.material.SetTextureScale("_MainTex", new Vector2(0.5f, 0.5f));
                    }
                    // Field 4 drives the overlay only for a filled cell whose field 4 has at least
                    // two characters, and only the second character is read. Example: "12" and
                    // "32" both pick overlay 2, at offset (0.09367, 0).
                    if ((this.tileData[index] != "0") && (this.tileData[index + 4].Length > 1))
                    {
                        string str3 = this.tileData[index + 4].Substring(1, 1);
                        if (str3 != null)
                        {
                            // "0" picks (0.18733, 0.5), and "1" to "8" step along the row at y =
                            // 0. Any other character keeps the overlay's previous offset, but the
                            // overlay is still shown below.
                            if (!(str3 == "0"))
                            {
                                if (str3 == "1")
                                {
                                    this.iconExtras[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
                                }
                                else if (str3 == "2")
                                {
                                    this.iconExtras[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.09367f, 0f));
                                }
                                else if (str3 == "3")
                                {
                                    this.iconExtras[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.18733f, 0f));
                                }
                                else if (str3 == "4")
                                {
                                    this.iconExtras[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.281f, 0f));
                                }
                                else if (str3 == "5")
                                {
                                    this.iconExtras[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.37467f, 0f));
                                }
                                else if (str3 == "6")
                                {
                                    this.iconExtras[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.4685f, 0f));
                                }
                                else if (str3 == "7")
                                {
                                    this.iconExtras[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.56217f, 0f));
                                }
                                else if (str3 == "8")
                                {
                                    this.iconExtras[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.656f, 0f));
                                }
                            }
                            else
                            {
                                this.iconExtras[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.18733f, 0.5f));
                            }
                        }
                        // Shown at z = -1 over its cell, even when an earlier type branch placed
                        // it at z = 0.
                        this.iconExtras[x, y].active = true;
                        this.iconExtras[x, y].transform.localPosition = new Vector3((0.78f * x) + offsetX, (1.37f * y) + offsetY, -1);
                    }
                    else if (!overlayShown)
                    {
                        this.iconExtras[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.37467f, 0.172f));
                        this.iconExtras[x, y].transform.localPosition = new Vector3((0.78f * x) + offsetX, (1.37f * y) + offsetY, -1);
                        this.iconExtras[x, y].active = false;
                    }
                    // After the last of the 207 cells, index reaches 1035, the extra last field.
                    index += 5;
                    y++;
                }
                x++;
            }
        }
        else
        {
            // Wrong field count: every icon gets the same blank picture at 0.5 by 0.5 scale and
            // every overlay is hidden. Icon positions and this object's scale keep their last
            // values.
            int x = 0;
            while (x < 23)
            {
                int y = 0;
                while (y < 9)
                {
                    this.icons[x, y].renderer.material.SetTextureOffset("_MainTex", new Vector2(0.37467f, 0.172f));
                    this.icons[x, y].renderer.material.SetTextureScale("_MainTex", new Vector2(0.5f, 0.5f));
                    this.iconExtras[x, y].active = false;
                    y++;
                }
                x++;
            }
        }
    }
}
