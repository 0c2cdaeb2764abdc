namespace Com.Game.Module.Trump
{
    /// <summary>
    /// The kinds of line-up (which pets fight, TrumpChoiceMode keeps one per kind). The value is the
    /// kind's byte in the line-up messages (38.14 type, 38.20), and a TrumpChoiceMode DataUpdate
    /// code, so none is 100 or 101. OnPvpDuel is 16, the kind PVPDuelView reads back.
    /// </summary>
    public enum TrumpChoiceType : byte
    {
        None = 0,
        OnPvp = 1,
        OnKF3 = 2,
        OnCycle = 3,
        OnDef = 4,
        OnKF6 = 5,
        OnCYDLcombat = 6,
        OnSevenDayRank = 7,
        PKMall = 8,
        OnBattle = 9,
        OnCopyCave = 10,
        OnAdvance = 11,
        OnBoss = 12,
        OnFiveRefine = 13,
        OnCopy = 14,
        OnTeamCopy = 15,
        OnPvpDuel = 16,
        OnArena = 17,
        OnArenaDef = 18,
        OnExploration = 19,
        Defense = 20,
        Attack = 21,
        CrossWorldBattleAttack = 22,
        CrossWorldBattleDefense = 23,
        CrossWorldBattlePrepare = 24,
        CrossWord = 25
    }
}
