using System.Collections.Generic;

// First data of CSaveDataManager: the NPC members and their abilities.
public class SaveData
{
    public int MaxNPCMember;
    public List<SNPCData> Npcs;
}

public struct SNPCData
{
    public ushort id;
    public List<SNPCAbility> Abillitys;
}

public struct SNPCAbility
{
    public ushort Id;
    public int Level;
    public int Exp;
}
