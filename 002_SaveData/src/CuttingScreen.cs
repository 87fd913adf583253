/*
 * Image effect that, on every rendered frame, passes four serialized values to its shader as
 * floats and blits the camera image through that material. SetParam changes the values used from
 * the next frame on.
 */
using UnityEngine;

/**
 *画面を中央からカットするIageEffectShader
 */
public class CuttingScreen : ImageEffectBase {

    [SerializeField]
    private float topPosition;

    [SerializeField]
    private float bottomPosition;

    [SerializeField]
    private float maxScreenHeight = 960.0f;

    [SerializeField]
    private float screenHeight = 500.0f;

    void Awake ()
    {
        // Looks up "Custom/CuttingScreen" only when no shader has been assigned.
        if ( shader == null )
        {
            shader = Shader.Find("Custom/CuttingScreen");
        }
    }

    public void SetParam(float top,float bottom,float maxHeight,float height)
    {
        topPosition = top;
        bottomPosition = bottom;
        maxScreenHeight = maxHeight;
        screenHeight = height;
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat ("_TopPosition",topPosition );
        material.SetFloat ("_BottomPosition",bottomPosition );
        material.SetFloat ("_MaxScreenHeight", maxScreenHeight);
        material.SetFloat ("_ScreenHeight", screenHeight);

        //元のレンダーテクスチャをソースにしてエフェクトをかけたレンダーテクスチャを生成する
        Graphics.Blit(source, destination, material);
    }
}
