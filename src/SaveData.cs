/*
 * Concrete save type that Main loads and writes; all its fields come from BaseSaveData.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class SaveData : BaseSaveData
{}
