/*
 * The quests a player has been given, in the order they were granted.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerQuests
{
    public List<Quest> Quests = new List<Quest>();
}
