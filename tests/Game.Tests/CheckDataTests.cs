/*
 * These tests run the data check tool against tables that have been edited on purpose and read its
 * printed report. Check unpacks the package, rewrites the chosen JSON tables inside the
 * designdatas zip, clears the cached JsonReader, opens the CheckData scene, presses start and
 * waits for a final line. Each test then looks for the report lines the broken cells should
 * produce, or for the no-problem line.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class CheckDataTests
{
    /// <summary>Unpacks the package (S1), lets edit change the unpacked tables, then opens the
    /// check tool, clicks its start button and gives what the tool printed.</summary>
    static string Check(Action<Func<string, JsonNode>> edit = null)
    {
        string data = World.Start("S1");
        World.RunUntil(() => World.Scene == "S2");
        // Update mode lets the same archive be read for the edits and then written back.
        using (ZipArchive zip = ZipFile.Open(Path.Combine(data, "designdatas"), ZipArchiveMode.Update))
        {
            // Each table is parsed only once, so several edits to one table pile up on the same
            // node.
            var tables = new System.Collections.Generic.Dictionary<string, JsonNode>();
            edit?.Invoke(t =>
            {
                // A table is read from its entry the first time an edit asks for it.
                if (!tables.ContainsKey(t)) using (var r = new StreamReader(zip.GetEntry("Assets/DesignDatas/" + t + ".json").Open())) tables[t] = JsonNode.Parse(r.ReadToEnd());
                return tables[t];
            });
            foreach (var t in tables)
            {
                // Deleting the entry and making a new one replaces it whole, so a shorter table
                // leaves none of its old bytes behind.
                zip.GetEntry("Assets/DesignDatas/" + t.Key + ".json").Delete();
                using (var w = new StreamWriter(zip.CreateEntry("Assets/DesignDatas/" + t.Key + ".json").Open())) w.Write(t.Value.ToJsonString());
            }
        }
        // The JsonReader singleton is cleared by reflection; without this the tool would read the
        // tables cached during S1 and S2 rather than the edited ones.
        typeof(JsonReader).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        World.Start("CheckData", data);
        Assert.True(World.RunUntil(() => World.Output.ToString().Contains("开始检测")));
        Assert.Contains("Slider/num: 100%", World.Output.ToString());
        // The click is sent as the OnClick message the button listens for.
        GameObject.Find("CDRoot/UI_Jjc_rule/all_board/start_btn").SendMessage("OnClick");
        Assert.True(World.RunUntil(() => World.Output.ToString().Contains("检查")));
        // Either of the two final lines ends the wait: one for a clean pass, one for a list of
        // results.
        Assert.True(World.RunUntil(() => World.Output.ToString().Contains("检查完毕") || World.Output.ToString().Contains("检查结果")));
        return World.Output.ToString();
    }

    [Fact]
    public void GoodTablesPassAndABrokenReferenceIsReportedWithItsRowAndColumn()
    {
        Assert.Contains("没有发现问题", Check());
        string output = Check(t => t("shop")["1"]["drop_id_1"] = "D9");
        // The report marks table, field, row id and message, each wrapped in a bracketed colour
        // code and closed with [-].
        Assert.Contains("数据表：[ff0000]shop[-] 字段：[00ff00]drop_id_1[-] 数据id：[00d4ff]1[-] 错误：[ffff00]填写的掉落id在drop表中不存在，错误id：D9", output);
        Assert.DoesNotContain("没有发现问题", output);
    }

    [Fact]
    public void ItemIdsNeedAnEOrIPrefixAndEmptyOrZeroCellsAreSkipped()
    {
        string output = Check(t =>
        {
            t("jjcDailyAward")["1"]["item1"] = "X1001";
            t("jjcDailyAward")["1"]["item2"] = "i1001";
            // Both "00" and "0" count as empty, so these two cells must not show up in the report.
            t("jjcDailyAward")["1"]["pointItem"] = "00";
            t("jjcDailyAward")["1"]["goldItem"] = "0";
        });
        Assert.Contains("item1[-] 数据id：[00d4ff]1[-] 错误：[ffff00]竞技场奖励物品id不存在，错误id：X1001", output);
        // The lowercase prefix is reported too, so the prefix check tells upper and lower case
        // apart.
        Assert.Contains("错误id：i1001", output);
        Assert.DoesNotContain("pointItem", output);
        Assert.DoesNotContain("goldItem", output);
    }

    [Fact]
    public void BadCountsEmptyHalvesParseErrorsAndATableThatThrowsAreReported()
    {
        string output = Check(t =>
        {
            t("missions")["1"]["itemNum1"] = "-2";
            t("trialTaskData")["1"]["completeValue"] = "S1001#";
            t("equipment_compose")["1"]["num1"] = "0";
        });
        Assert.Contains("itemNum1[-] 数据id：[00d4ff]1[-] 错误：[ffff00]任务奖励的物品数量必须大于0，错误数据：-2", output);
        Assert.Contains("num1[-] 数据id：[00d4ff]1[-] 错误：[ffff00]填写的物品数量必须大于0，错误数据：0", output);
        Assert.Contains("completeValue[-] 数据id：[00d4ff]1[-] 错误：[ffff00]试炼任务完成条件数值填写了一个无意义的值", output);
        // A word where a number belongs makes parsing the table fail, and this is reported as an
        // error event, not as a cell.
        output = Check(t => t("sceneSettings")["1"]["chapterNum"] = "one");
        Assert.Contains("检查结果：\n错误事件：[ff0000]解析sceneSettings表", output);
        // A row without a column stops only its own table: later tables are still checked.
        output = Check(t => { t("building")["101"].AsObject().Remove("updateSpend"); t("shop")["1"]["drop_id_1"] = "D9"; });
        // The building failure is reported, and the shop error after it still shows, so the check
        // went on to the later tables.
        Assert.Contains("错误事件：[ff0000]检查building表[-] 错误内容：[00ff00]数据异常，字段：updateSpend", output);
        Assert.Contains("错误id：D9", output);
    }
}
