/*
 * Converts a semicolon-separated localization sheet from Resources into one JSON file per language
 * column. Start splits the sheet into cells and deals them into ten column lists, keyed 1 to 10,
 * taking the header row as their names. LocaliseEnglishJsonFormat then scans column 1 for head and
 * controller tutorial rows, filling the shared row maps and gameValuesStandard.
 * TransformIntoTutoJsonFormat reads that shared state for each column, so it must run after the
 * scan. Each file is written under Resources in the project data path and overwritten on every
 * run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CSVReader : MonoBehaviour {

    TextAsset csvFile;
    /// <summary>
    /// Cell lists per column, keyed 1 to 10 in header order; each list is indexed by row, with row
    /// 0 being the first row after the header.
    /// </summary>
    Dictionary<int, List<string>> languages = new Dictionary<int, List<string>>();
    Dictionary<int, string> languagesName = new Dictionary<int, string>();

    /// <summary>
    /// Row-to-key maps filled from column 1: a row lands here when its cell is tagged for head or
    /// hand controller and contains a tutorial key, and rows in either map are left out of the
    /// plain game value lists.
    /// </summary>
    Dictionary<int, string> valueStringHead = new Dictionary<int, string>();
    Dictionary<int, string> valueStringController = new Dictionary<int, string>();

    /// <summary>
    /// Key-to-row maps, seeded with every tutorial key at row 0, so a key with no matching cell
    /// still emits the row 0 cell; when several rows match, the last one wins.
    /// </summary>
    Dictionary<string, int> valueStringIntHead = new Dictionary<string, int>();
    Dictionary<string, int> valueStringIntController = new Dictionary<string, int>();

    /// <summary>
    /// Column 1 cells that belong to neither map, in sheet order, written unchanged into every
    /// language file.
    /// </summary>
    List<string> gameValuesStandard = new List<string>();

    // Start is called before the first frame update
    void Start() {
        // Resources.Load returns null when no TextAsset named CsvGameRangi exists, and the next
        // line then throws.
        csvFile = Resources.Load<TextAsset>("CsvGameRangi");
        Debug.Log(csvFile.text);

        // The cells are written into JSON strings: carriage returns are dropped, backslashes and
        // quotes escaped. An empty cell stays, so each value keeps its language column.
        string csvText = csvFile.text.Replace("\r", string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"").TrimEnd('\n');
        // None keeps empty cells, and since ';' and '\n' both end a cell, row breaks are lost;
        // cells are placed purely by their count.
        string[] cells = csvText.Split(new string[] { ";", "\n" }, System.StringSplitOptions.None);

        int LanguageCount = 0;
        bool IsFillingDone = false;

        // Cells are dealt round-robin: the first ten become column names, and cell n goes to
        // column ((n - 1) mod 10) + 1, so cell 11 goes to column 1, cell 20 to column 10 and cell
        // 23 to column 3. A row with other than ten cells shifts every later cell into another
        // column.
        foreach (var cell in cells) {

            LanguageCount++;

            if (IsFillingDone == false) {
                if (IsFillingDone == false && LanguageCount <= 10) {
                    languages.Add(LanguageCount, new List<string>());
                    languagesName.Add(LanguageCount, cell);
                }
                else {
                    IsFillingDone = true;
                    LanguageCount = 1;
                    languages[LanguageCount].Add(cell);
                }
            }


            else if (LanguageCount <= 10) {
                languages[LanguageCount].Add(cell);
            }

            else {
                LanguageCount = 1;
                languages[LanguageCount].Add(cell);
            }

        }


        foreach (var language in languages.Keys) {
            Debug.Log(languagesName[language] + ": ");
            foreach (var value in languages[language]) {
                Debug.Log(value);
            }
        }

        // Column 1 must be scanned first, because it fills the maps and gameValuesStandard that
        // every file below reads.
        LocaliseEnglishJsonFormat(languagesName[1], languages[1]);

        // Needs all ten header names; a header with fewer cells leaves a missing key here.
        for (int j = 1; j <= 10; j++) {
            TransformIntoTutoJsonFormat(languagesName[j], languages[j]);
        }

    }

    /// <summary>
    /// Matches tutorial keys against one column by case-insensitive substring. A cell containing
    /// HEADCONTROLLER and a key from tutoStrings marks a head row, and one containing HANDCONTROL
    /// and a key from tutoStringsController marks a controller row. A cell containing several keys
    /// maps its row to the last key checked.
    /// </summary>
    void LocaliseEnglishJsonFormat(string languageName, List<string> values) {
        // Fills TutStrings.translationValues, whose key lists are read below; a key repeated
        // within a list, or a second call to this method, makes Add throw.
        TutStrings.TutStringsInit(true);

        foreach (var item in TutStrings.translationValues.tutoStrings) {
            valueStringIntHead.Add(item, 0);
        }

        foreach (var item in TutStrings.translationValues.tutoStringsController) {
            valueStringIntController.Add(item, 0);
        }

        // A foreach gives no index, so row tracks it, starting at -1 so that the first cell is row
        // 0.
        int row = -1;
        foreach (var item in values) {
            row++;
            foreach (var subItem in TutStrings.translationValues.tutoStrings) {

                // For example, if row 4 contains HEADCONTROLLER and key K, then valueStringHead[4]
                // = K and valueStringIntHead[K] = 4, and each language file later emits that
                // column's row 4 cell for K.
                if (item.ToLower().Contains("HEADCONTROLLER".ToLower()) && item.ToLower().Contains(subItem.ToLower())) {
                    valueStringHead[row] = subItem;
                    valueStringIntHead[subItem] = row;
                }

            }

            foreach (var subItem in TutStrings.translationValues.tutoStringsController) {

                if (item.ToLower().Contains("HANDCONTROL".ToLower()) && item.ToLower().Contains(subItem.ToLower())) {
                    valueStringController[row] = subItem;
                    valueStringIntController[subItem] = row;
                }

            }
        }

        foreach (var item in valueStringHead.Keys) {
            Debug.Log(values[item]+" : "+valueStringHead[item]);
        }

        foreach (var item in valueStringController.Keys) {
            Debug.Log(values[item] + " : "+valueStringController[item]);
        }

        // IndexOf finds the first equal cell, so a repeated text is kept or dropped according to
        // the row of its first occurrence.
        foreach (var item in values) {
            if (valueStringController.ContainsKey(values.IndexOf(item)) || valueStringHead.ContainsKey(values.IndexOf(item))) {
                continue;
            }

            gameValuesStandard.Add(item);
        }

        foreach (var item in gameValuesStandard) {
            Debug.Log("============" + item);
        }

    }

    /// <summary>
    /// Builds one JSON object for a column. It starts with a fixed tutoStrings array, then
    /// tutoStringsController and tutoStringsHead holding this column's cells at the rows found in
    /// column 1, in the maps' key order. After those come gameValuesStandard from column 1 and
    /// gameValuesStandardTranslate with this column's cells at every unclaimed row.
    /// </summary>
    void TransformIntoTutoJsonFormat(string languageName, List<string> values) {

        if (!File.Exists(Application.dataPath + "/Resources/" + languageName + ".json")) {
            FileStream fs = File.Create(Application.dataPath + "/Resources/" + languageName.Replace("\r", string.Empty) + ".json");
            fs.Close();
        }

        string header = "{\n\"tutoStrings\" : [\"FOCUS ON THE WARP\" ,\"YOU CAN TELEPORT\", \"TAP TO RELEASE\",\"FOCUS ON A BLOCK\",\"TO FLY\",\"ROTATE THE ARTIFACT\",\"HOLD THEN ROTATE THE BLOCK\",\"HOLD THEN ROTATE THE WHEEL\",\"HOLD THEN SHIFT\"] ,";

        string headArray = "\"tutoStringsHead\" : [";
        // counter only marks whether the first element has been written, so every later element
        // gets a leading comma; it never goes past 1.
        int counter = 0;
        foreach (var item in valueStringIntHead.Keys) {
            if (counter == 0) {
                headArray = headArray + "\n\"" + values[valueStringIntHead[item]] + "\"";
                counter++;
                continue;
            }

            headArray = headArray + ",\n\"" + values[valueStringIntHead[item]] + "\"";
        }
        headArray = headArray + "],";

        counter = 0;
        string controllerArray = "\"tutoStringsController\" : [";
        foreach (var item in valueStringIntController.Keys) {
            if (counter == 0) {
                controllerArray = controllerArray + "\n\"" + values[valueStringIntController[item]] + "\"";
                counter++;
                continue;
            }

            controllerArray = controllerArray + ",\n\"" + values[valueStringIntController[item]] + "\"";
        }
        controllerArray = controllerArray + "],";

        counter = 0;
        string gameValuesArray = "\n\"gameValuesStandard\" : [";
        foreach (var item in gameValuesStandard) {
            if (counter == 0) {
                gameValuesArray = gameValuesArray + "\n\"" + item + "\"";
                counter++;
                continue;
            }

            gameValuesArray = gameValuesArray + ",\n\"" + item + "\"";
        }
        gameValuesArray = gameValuesArray + "],";

        counter = 0;
        string translatedValuesArray = "\n\"gameValuesStandardTranslate\" : [";
        int row = -1;
        foreach (var item in values) {
            row++;
            // Skips head and controller rows by the current row number rather than by IndexOf.
            if (valueStringController.ContainsKey(row) || valueStringHead.ContainsKey(row)) {
                continue;
            }

            if (counter == 0) {
                translatedValuesArray = translatedValuesArray + "\n\"" + item + "\"";
                counter++;
                continue;
            }

            translatedValuesArray = translatedValuesArray + ",\n\"" + item + "\"";
        }
        translatedValuesArray = translatedValuesArray + "]";


        // Arrays are joined as tutoStrings, controller, head, gameValuesStandard and translated;
        // each but the last ends with a comma, so the object closes without a trailing one, and an
        // empty list gives [].
        header = header + "\n" + controllerArray + "\n" + headArray + "\n" + gameValuesArray + translatedValuesArray + "}";

        Debug.Log(headArray);
        Debug.Log(controllerArray);

        File.WriteAllText(Application.dataPath + "/Resources/" + languageName.Replace("\r", string.Empty) + ".json", header);
    }

    // Update is called once per frame
    void Update() {
        
    }
}
