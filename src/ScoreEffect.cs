/*
 * The only way points reach the level score: Spawn adds value times the multiplier to
 * Board.board.Statistics.Score and shows a "+N" that rises from the board position and fades
 * away; SpawnGlobal does the same with the plain value for a HUD position, on the UIGlobal layer.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public static class ScoreEffect
{
    public static void Spawn(float value, Vector3 position, float multiplier, float scale = 1f)
    {
        int points = Mathf.RoundToInt(value * multiplier);
        Board.board.Statistics.Score += points;
        Popup(points, position, scale).gameObject.layer = LayerMask.NameToLayer("Board");
    }

    public static void SpawnGlobal(float value, Vector3 position)
    {
        int points = Mathf.RoundToInt(value);
        Board.board.Statistics.Score += points;
        Popup(points, position, 1f).gameObject.layer = LayerMask.NameToLayer("UIGlobal");
    }

    static TextMeshPro Popup(int points, Vector3 position, float scale)
    {
        TextMeshPro label = new GameObject("ScoreEffect").AddComponent<TextMeshPro>();
        label.text = "+" + points;
        label.transform.position = new Vector3(position.x, position.y, position.z - 20f);
        label.transform.localScale = Vector3.one * scale;
        label.transform.DOMoveY(60f, 1f).SetRelative().SetEase(Ease.OutSine);
        DOTween.ToAlpha(() => label.color, x => label.color = x, 0f, 0.4f).SetDelay(0.6f).OnComplete(() => Object.Destroy(label.gameObject));
        return label;
    }
}
