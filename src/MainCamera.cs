using UnityEngine;
using System.Collections;

/// <summary>
/// Follows the player with smoothing, keeps the view inside the Limit Map walls and handles shaking
/// and fixed camera points.
/// </summary>
public class MainCamera : MonoBehaviour {
    SpriteRenderer spriteBounds;
    Coroutine _ShakeAnimation, _WaitStopShake;
    private Transform player;
    private GameObject textLevel; //text level
    private Vector2 velocity;
    [HideInInspector]
    public float LeftX, RightX;
    private float horzExtent, leftBound;
    public float SmoothTimeX, SmoothTimeY;
    private float DefSmoothTimeX, DefSmoothTimeY,
                 MinX, MaxX, Top, Bottom;

    private float FixPositonY;

    [HideInInspector]
    public bool 
        LeftCamera, 
        MoveCamera,
        IsShake, ShakeRuning, IsLockCamera, IsFly;
    [HideInInspector]
    public Vector2 MovePos = Vector2.zero;
    Vector3 CameraPosition;
    float TimeDestroy = 0.3f;
    float Shake = 0.05f;
    bool IsStartShake = true;

    private void Start() {
        SetReferences();
    }

    public void SetReferences() {
        DefSmoothTimeX = SmoothTimeX; //lưu lại thời gian smooth mặc định
        DefSmoothTimeY = SmoothTimeY; //lưu lại thời gian smooth mặc định
        player = GameObject.FindWithTag("Player").transform;
        textLevel = player.FindChild("Level").FindChild("Text").gameObject;
        float vertExtent = Camera.main.orthographicSize;
        // Half the visible width in world units: orthographic size times aspect, e.g. 5 * 1920 /
        // 1080 is about 8.9.
        horzExtent = vertExtent * Screen.width / Screen.height;
        GameObject LimitMap = GameObject.Find("Limit Map");
        Transform Left_ = LimitMap.transform.FindChild("Left"); //transform
        Transform Right_ = LimitMap.transform.FindChild("Right"); //transform
        Transform Top_ = LimitMap.transform.FindChild("Top"); //transform
        Transform Bottom_ = LimitMap.transform.FindChild("Bottom"); //transform

        // The lowest camera x, measured from the left wall plus half a view and half the wall
        // width; MaxX is the matching highest x.
        MinX = Left_.transform.position.x + horzExtent //giới hạn tọa độ x từ tường trái sang là tọa độ cơ bản + tọa độ x camera + boxcolider2d x chia đôi
            + (Left_.GetComponent<BoxCollider2D>().size.x / 2);
        MaxX = Right_.transform.position.x - horzExtent //giới hạn tọa độ x từ tường phải là tọa độ cơ bản - tọa độ x camera - boxcolider2d x chia đôi
            - (Right_.GetComponent<BoxCollider2D>().size.x / 2);
        Top = Top_.transform.position.y - vertExtent - (Top_.GetComponent<BoxCollider2D>().size.y / 2);
        Bottom = Bottom_.transform.position.y + vertExtent + (Bottom_.GetComponent<BoxCollider2D>().size.y / 2);

        // Inner edges of the walls without the view extent, exposed for other scripts as the
        // playable x range.
        RightX = Left_.transform.position.x + (Left_.GetComponent<BoxCollider2D>().size.x / 2); //tọa độ x con cơ bản
        LeftX = Right_.transform.position.x - (Right_.GetComponent<BoxCollider2D>().size.x / 2); //tọa độ x con cơ bản

        FixPositonY = 2f;
    }

    void FixedUpdate () {
        if (!MoveCamera) {
            if (player != null) {
                float lock_x = 0;
                // When LeftCamera is set the camera leads to the right of the player by half a
                // view minus the sprite width.
                if (LeftCamera)
                    lock_x = horzExtent - player.GetComponent<SpriteRenderer>().bounds.size.x;
                float posX = Mathf.SmoothDamp(transform.position.x, //camera theo nhân vật
                    player.position.x + lock_x, ref velocity.x, SmoothTimeX); //ngược lại theo nv khi di chuyển sang trái lock_x = 0 
                float posY = transform.position.y;
                // During a shake the y follow is skipped so the shake offset is not smoothed away.
                if (!IsShake) posY = Mathf.SmoothDamp(transform.position.y,//camera theo nhân vật
                         player.position.y + FixPositonY, ref velocity.y, SmoothTimeY);
                transform.position = new Vector3(posX, posY, -10);   
            }
        }
        else transform.position = new Vector3(MovePos.x, MovePos.y, -10);
        if (IsShake && !MoveCamera) { //shake camera theo player tránh 
            // The shake is centred on the player's height plus the offset and clamped to the map,
            // not on the shaken position.
            CameraPosition = new Vector3(transform.position.x,
                player.transform.position.y + FixPositonY); //vị trí hiện tại camera
            CameraPosition = new Vector3(Mathf.Clamp(CameraPosition.x, MinX, MaxX),
       Mathf.Clamp(CameraPosition.y, Bottom, Top), -10f);
        }
        else CameraPosition = transform.position;
        if (IsShake) {
            // Starts the stop timer once per shake; ShakeCamera with overwrite clears ShakeRuning
            // so a new timer replaces the old one.
            if (!ShakeRuning) { // shake 1 lần duy nhất
                if (_ShakeAnimation != null)
                    StopCoroutine(_ShakeAnimation); //dừng shake
                if (_WaitStopShake != null)
                    StopCoroutine(_WaitStopShake); //dừng shake

                ShakeRuning = true; //bắt đầu shake

                // 99 marks an open-ended shake that lasts until EndShakeAnimation is called
                // directly.
                if (TimeDestroy != 99f)
                    _WaitStopShake = StartCoroutine(WaitStopShake(TimeDestroy)); //lắc
            }
            // Only the y part of the random offset is used, so the camera shakes vertically.
            Vector3 ShakePos = Random.insideUnitSphere * Shake; //Hiển thị lắc theo trục y vồi x = 0
            transform.position = new Vector3(CameraPosition.x, //Hiển thị lắc theo trục y vồi x = 0
                CameraPosition.y - ShakePos.y, -10);
        }
        else if (!IsLockCamera) {
            Vector3 pos = transform.position;
            transform.position = new Vector3(Mathf.Clamp(pos.x, MinX, MaxX), Mathf.Clamp(pos.y, Bottom, Top), -10f);
        }
    }

    public void UsedSmooth(bool Set) {
        if (!Set)
            SmoothTimeX = SmoothTimeY = 0;
        else {
            SmoothTimeX = DefSmoothTimeX;
            SmoothTimeY = DefSmoothTimeY;
        }
    }

    public void SetSizeCamera(float NewSize) //set chế độ đấu
    {
        // Size 5 is the normal view; any other size hides the level text above the player.
        if (NewSize != 5)
            textLevel.SetActive(false);
        else
            textLevel.SetActive(true);
        Camera.main.orthographicSize = NewSize;
    }

    public void LockCameraPoint(Vector2 pos) {
        MovePos = pos;
        IsLockCamera = true;
        MoveCamera = true;
    }

    /// <summary>
    /// Freezes the camera where it is but, unlike the other overload, leaves clamping on.
    /// </summary>
    public void LockCameraPoint() {
        MovePos = transform.position;
        MoveCamera = true;
    }

    public void UnlockCameraPoint() {
        IsLockCamera = false;
        MoveCamera = false;
    }

    public void StopShake() {
        ShakeRuning = IsShake = IsStartShake = false;
    }

    /// <summary>
    /// overwrite restarts the stop timer of a running shake with the new time; without it the
    /// running timer stays.
    /// </summary>
    public void ShakeCamera(float Shake, float timeDestroy, bool overwrite = false) {
        IsStartShake = true;
        TimeDestroy = timeDestroy;
        this.Shake = Shake;
        if (ShakeRuning)
            ShakeRuning = !overwrite;

        IsShake = true;
    }

    IEnumerator WaitStopShake(float Time) {
        yield return new WaitForSeconds(Time);
        EndShakeAnimation();
    }

    public void EndShakeAnimation() {
        _ShakeAnimation = StartCoroutine(ShakeAnimation());
    }

    /// <summary>
    /// Fades the shake strength to zero in 30 steps of 0.01 s; a new ShakeCamera call aborts the
    /// fade and keeps its own strength.
    /// </summary>
    IEnumerator ShakeAnimation() {
        float Value = Shake / 30;
        IsStartShake = false;
        for (int i = 29; i >= 0; i--) {
            // The new shake set Shake itself and runs on with a timer of its own.
            if (IsStartShake) { ShakeRuning = false; yield break; }
            yield return new WaitForSeconds(0.01f);
            Shake = Value * i;
        }
        StopShake();
    }
}
