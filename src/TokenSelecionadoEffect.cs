/*
 * Enabled by Token while its token is the selected one: the token's sprite pulses darker and back
 * to full brightness; disabling it restores the colour (the alpha is left to Token).
 */
using UnityEngine;

public class TokenSelecionadoEffect : MonoBehaviour
{
    SpriteRenderer sprite;

    void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    void LateUpdate()
    {
        float light = 0.8f + 0.2f * Mathf.Cos(Time.time * 8f);
        sprite.color = new Color(light, light, light, sprite.color.a);
    }

    void OnDisable()
    {
        sprite.color = new Color(1f, 1f, 1f, sprite.color.a);
    }
}
