// The town services' part of the host: the project's script execution order for their screens.
using UnityEngine;

public static partial class Program
{
    /// <summary>The project's script execution order: the UI camera sends the frame's taps first, and the town screens (and the
    /// choice screen's prize confirmation) read the message window's answer before its control takes the tap.</summary>
    private static void TownsExecutionOrder()
    {
        EngineLoop.ExecutionOrder["UICamera"] = -200;
        foreach (string screen in new[] { "iInnUI", "iShopUI", "ChurchUI", "iBankUI", "iCoinUI", "iBattleLoadReceptionUI", "iSelect3overUI" })
            EngineLoop.ExecutionOrder[screen] = -100;
    }

    /// <summary>The field menu's monster team screen (the tactics window's monster team button): the team's details and the stock.</summary>
    private static void TeamOrganize(GameObject menuObj)
    {
        GameObject teamObj = Obj("FieldTeamOrganize", menuObj);
        Add(teamObj, "FieldTeamOrganize", ("detailsWindow", MenuWindow(teamObj, "TeamDetailsWindow", "TeamDetails")),
            ("monsterWindow", MenuWindow(teamObj, "TeamMonsterWindow", "TeamMonster")));
    }
}
