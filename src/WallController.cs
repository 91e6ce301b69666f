/*
 * Draws a history wall: a 600 x 584 texture where each recorded game is a row segment of up to
 * four colored squares, laid out five games per row in twenty rows. The texture is rebuilt each
 * time the wall opens, turned into the image's sprite, and can be written out as PNG for sharing.
 * PlotTile and PlotGame need a texture made first by GenerateWallSprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class WallController : MonoBehaviour {
    /// <summary>
    /// Height fits twenty rows exactly: 21 paddings of 4 plus 20 tiles of 25 gives 584.
    /// </summary>
    const int IMAGE_WIDTH = 600;
    const int IMAGE_HEIGHT = 584;
    const int PADDING = 4;
    const int TILE_SIZE = 25;
    const int COLORS_PER_GAME = 4;
    const int HISTORY_PER_ROW = 5;
    const int HISTORY_PER_COL = 20;

    Animator anim;
    Texture2D texture;

    public Image image;
    public NativeShare nativeShare;

    public void Awake() {
        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// Row 0 sits at the bottom, since Texture2D pixel coordinates start at the lower left. For
    /// example, gameIndex 7 and tileIndex 2 give row 1, column 2, x = 2·120 + 4 = 244, y = 2·4 + 25
    /// = 33, and xOffset = 244 + 2·29 = 302.
    /// </summary>
    public void PlotTile(int gameIndex, int tileIndex, Color color) {
        int gameRow = gameIndex / HISTORY_PER_ROW;
        int gameCol = gameIndex % HISTORY_PER_ROW;

        int gameWidth = IMAGE_WIDTH / HISTORY_PER_ROW;
        int x = gameCol * gameWidth + PADDING;
        int y = (gameRow + 1) * PADDING + gameRow * TILE_SIZE;

        int xOffset = x + tileIndex * (TILE_SIZE + PADDING);
        int yOffset = y;

        Color[] pixels = new Color[TILE_SIZE * TILE_SIZE];
        for (int i = 0; i < TILE_SIZE; i++) {
            for (int j = 0; j < TILE_SIZE; j++) {
                pixels[i * TILE_SIZE + j] = color;
            }
        }

        texture.SetPixels(xOffset, yOffset, TILE_SIZE, TILE_SIZE, pixels);
    }


    private void PlotGame(int gameIndex) {
        for (int i = 0; i < COLORS_PER_GAME; i++) {
            int colorIndex = GameHistory.GetTileHistory(gameIndex, i);
            // -1 marks a slot with no recorded color; it is left as background.
            if (colorIndex == -1) {
                continue;
            }

            PlotTile(gameIndex, i, GlobalVariables.COLORS[colorIndex]);
        }
    }

    private void ClearImage(Color color) {
        Color[] pixels = texture.GetPixels();

        for (int i = 0; i < pixels.Length; i++) {
            pixels[i] = color;
        }

        texture.SetPixels(pixels);
    }

    public void GenerateSampleImage() {
        ClearImage(GlobalVariables.BACKGROUND_COLOR);

        for (int i = 0; i < 50; i++) {
            GameHistory.IncrementPlayCount();
            for (int j = 0; j < COLORS_PER_GAME; j++) {
                GameHistory.SetTileHistory(j, Random.Range(0, GlobalVariables.TOTAL_COLORS));
            }
        }

        for (int i = 0; i < GlobalVariables.WALL_MAX_GAME_COUNT; i++) {
            PlotGame(i);
        }
        texture.Apply();
    }

    public void GenerateWallImage() {
        ClearImage(GlobalVariables.BACKGROUND_COLOR);

        for (int i = 0; i < GlobalVariables.WALL_MAX_GAME_COUNT; i++) {
            PlotGame(i);
        }

        texture.Apply();
    }

    public void GenerateWallSprite() {
        // The previous open's sprite and texture are released before new ones are made.
        if (texture != null) {
            Destroy(image.sprite);
            Destroy(texture);
        }

        // Image size: 600 x 584 px; 5 x 20 games.
        texture = new Texture2D(IMAGE_WIDTH, IMAGE_HEIGHT, TextureFormat.ARGB32, false);

        GenerateWallImage();

        // Pivot at the lower left and 100 pixels per unit; preserveAspect keeps the 600:584 shape
        // in the Image.
        Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0f, 0f), 100f);

        image.sprite = sprite;
        image.preserveAspect = true;

    }

    /// <summary>
    /// Returns 0 without writing when no wall has been generated yet, otherwise 1 after the PNG is
    /// written.
    /// </summary>
    public int SaveWallSprite() {
        if (texture == null) {
            return 0;
        }

        byte[] bytes = texture.EncodeToPNG();

        string wallPath = Application.persistentDataPath + GlobalVariables.SAVE_WALL_RELATIVE_PATH;
        Debug.Log(wallPath);

        System.IO.File.WriteAllBytes(wallPath, bytes);

        return 1;
    }

    public void ShareWall() {
        SaveWallSprite();
        nativeShare.ShareScreenshotWithText(true);
    }

    public void ShowWall(bool show) {
        if (show) {
            GenerateWallSprite();
            SaveLoad.Save();
        }

        anim.SetBool("opened", show);
    }
}
