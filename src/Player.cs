/*
 * Moves a character toward wherever the screen or mouse is held and fires projectiles while it is
 * held. Start reads shared settings from Database to set the sprite colour, the Rigidbody2D mass
 * and the metal shader, and finds the object named "Panel" that spawned projectiles are parented
 * to. Each frame, Update turns the held pointer position into a facing, a push and a call to
 * BulletFiring. Releasing stops the animation and all motion. Firing is gated by
 * Database.bulletFlg: BulletFiring clears it, and within this class only Start sets it back to
 * true.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {

	//動き
	private const int noMove = 0;
	/// <summary>
	/// These codes are stored in moveDirection so the next frame can tell whether the held point
	/// has switched sides.
	/// </summary>
	private const int rightMove = 1;
	private const int leftMove = 2;

	//風船
	public GameObject nomalBulletObject;
	public GameObject kantuuBulletObject;
	public GameObject threeWayCenterBulletObject;
	public GameObject threeWayRightBulletObject;
	public GameObject threeWayLeftBulletObject;

	public Sprite standUpSprite;

	/// <summary>
	/// This force is added every frame the pointer is held away from the player. The resulting
	/// acceleration also depends on mass, set in Start as (12 - playerSpeedValue) / 10. For
	/// example, value 2 gives mass 1.0 and value 7 gives 0.5, which doubles the acceleration.
	/// </summary>
	public float playerSpeed = 200.0f;

	//パネル
	GameObject panel;

	private Rigidbody2D rb2d;
	private Animator animator;
	private Image image;

	//状態
	private bool moveFlg;

	//移動方向
	private int moveDirection;

	//初期設定
	void Start(){
		//弾発射フラグ
		Database.bulletFlg = true;

		//プレイヤーの色
		if (Database.playerColor == "Black") {
			transform.GetComponent<Image> ().color = Color.black;
		} else if (Database.playerColor == "White") {
			transform.GetComponent<Image> ().color = Color.white;
		} else if (Database.playerColor == "Red") {
			transform.GetComponent<Image> ().color = Color.red;
		} else if (Database.playerColor == "Blue") {
			transform.GetComponent<Image> ().color = Color.blue;
		} else if (Database.playerColor == "Yellow") {
			transform.GetComponent<Image> ().color = Color.yellow;
		} else if (Database.playerColor == "Pink") {
			// Any colour name not listed leaves the Image's existing colour.
			transform.GetComponent<Image> ().color = new Color (1f, 0.56f, 0.82f);
		}

		//プレイヤーの質量（＝重さ）
		GetComponent<Rigidbody2D> ().mass = (12 - Database.playerSpeedValue) / 10f;

		//剛体設定
		rb2d = GetComponent<Rigidbody2D>();
		rb2d.velocity *= 100;

		//画像の切り替え
		animator = GetComponent<Animator>();
		image = GetComponent<Image>();

		//メタルプレイヤーの設定
		if(Database.metalFlg == 0) {
			// Clearing the material makes the Image fall back to its default material, so no metal
			// look remains.
			GetComponent<_2dxFX_MetalFX>().enabled = false;
			GetComponent<Image>().material = null;
		} else {
			GetComponent<_2dxFX_MetalFX>().enabled = true;
		}

		//パネル
		panel = GameObject.Find ("Panel");
	}

	//画面タップ
	void Update() {
		//押した時
		if (Input.GetMouseButton (0)) {
			//初めて押した時
			if (!moveFlg) {
				//アニメーションスタート
				animator.enabled = true;

				//処理済
				moveFlg = true;
			}

			//プレイヤーが今押した座標を取得
			Vector3 c = Camera.main.ScreenToWorldPoint (Input.mousePosition);

			//押した所がプレイヤーより右なら
			if (c.x > transform.position.x) {
				//左右0
				if(moveDirection == leftMove) {
					// On a reversal, the old momentum is discarded so the new push starts from
					// rest.
					if (rb2d.velocity != Vector2.zero) {
						rb2d.velocity = Vector2.zero;
					}

					print("左0になったよ");
				}

				//左右切り替え
				//同じ位置なら切り替え処理しない
				if ((int)c.x == (int)transform.position.x) {
				} else {
					// The int casts truncate toward zero. A tap at x 0.9 with the player at 0.1
					// gives 0 for both, so the facing is left unchanged.
					transform.rotation = Quaternion.Euler (0, 0, 0);
				}

				//タップ範囲内かどうか
				if (!IsRange (transform.position.x, c.x)) {
					//進むなら
					//何か0ならとりあえず右
					if (rb2d.velocity.x <= 1) {
						// Any horizontal speed of 1 or less, including zero or leftward motion, is
						// replaced by a unit rightward velocity before the force is added.
						rb2d.velocity = Vector2.right;
					}

					rb2d.AddForce (Vector2.right * playerSpeed);
				}


				//移動方向
				moveDirection = rightMove;

				//弾丸発射
				BulletFiring();

			//プレイヤーより左なら
			} else if(c.x < transform.position.x) {
				//左右0
				if(moveDirection == rightMove) {
					if (rb2d.velocity != Vector2.zero) {
						rb2d.velocity = Vector2.zero;
					}

					print("右0になったよ");
				}

				//左右切り替え
				//同じ位置なら切り替え処理しない
				if ((int)c.x == (int)transform.position.x) {
				} else {
					transform.rotation = Quaternion.Euler (0, 180, 0);
				}

				//タップ範囲内かどうか
				if (!IsRange (transform.position.x, c.x)) {
					//進むなら
					//何かが0なら左
					if (rb2d.velocity.x == 0) {
						// This seeds a unit leftward velocity only when horizontal speed is
						// exactly zero.
						rb2d.velocity = Vector2.left;
					}

					rb2d.AddForce (Vector2.left * playerSpeed);
				}

				//移動方向
				moveDirection = leftMove;

				//弾丸発射
				BulletFiring();

			//プレイヤーのタップなら	
			} else {
				//移動方向なし
				moveDirection = noMove;

				//弾丸発射
				BulletFiring();
			}
		//指が離れたら
		} else if (Input.GetMouseButtonUp (0)) {
			//なにもない
			moveFlg = false;
			// GetMouseButton is false in the release frame, so this branch runs once per release.
			moveDirection = noMove;

			//アニメーションストップ
			animator.enabled = false;

			//直立画像の切り替え
			image.sprite = standUpSprite;

			//とまる
			if (rb2d.velocity != Vector2.zero) {
				rb2d.velocity = Vector2.zero;
			}
		}
	}

	//タップ範囲内かどうか
	bool IsRange(float a, float tapx) {
		//タップ範囲
		float min = tapx - 0.2f;
		// For example, with a tap at 1.0 and the player at 1.15, the result is true. Update then
		// adds no force, although existing velocity carries on.
		float max = tapx + 0.2f;

		//範囲内ならtrue、範囲以外ならfalse
		return ((min <= a) && (a <= max));
	}

	//弾丸発射
	void BulletFiring() {
		//クールタイム明けなら
		if (Database.bulletFlg) {
			//クールタイム突入
			Database.bulletFlg = false;


			//ノーマル弾丸
			if (Database.weaponFlg == 0) {
				//弾丸を生成
				GameObject nomalBullet = Instantiate (nomalBulletObject);

				//弾丸をパネルの子に登録
				nomalBullet.transform.SetParent (panel.transform, false);


				//プレイヤーの位置の高さで
				//右向きなら右に
				if (transform.rotation.y == 0) {
					// The quaternion y component is 0 for Euler(0,0,0) and 1 for Euler(0,180,0),
					// so 0 means facing right. The projectile starts 0.2 ahead at a fixed height
					// of -2.65. If weaponFlg is outside 0 to 2, the cooldown flag is still cleared
					// but nothing spawns.
					nomalBullet.transform.position = new Vector2 (transform.position.x + 0.2f, -2.65f);

				//左向きなら左に
				} else {
					nomalBullet.transform.position = new Vector2 (transform.position.x - 0.2f, -2.65f);
				}


			//貫通弾丸
			} else if (Database.weaponFlg == 1) {
				//弾丸を生成
				GameObject kantuuBullet = Instantiate (kantuuBulletObject);

				//弾丸をパネルの子に登録
				kantuuBullet.transform.SetParent (panel.transform, false);


				//プレイヤーの位置の高さで
				//右向きなら右に
				if (transform.rotation.y == 0) {
					kantuuBullet.transform.position = new Vector2 (transform.position.x + 0.2f, -2.65f);

					//左向きなら左に
				} else {
					kantuuBullet.transform.position = new Vector2 (transform.position.x - 0.2f, -2.65f);
				}


			//スリーウェイ弾丸
			} else if (Database.weaponFlg == 2) {
				//弾丸を生成
				GameObject bullet1 = Instantiate (threeWayCenterBulletObject);
				// All three projectiles start at the same point; only their prefabs differ.
				GameObject bullet2 = Instantiate (threeWayLeftBulletObject);
				GameObject bullet3 = Instantiate (threeWayRightBulletObject);

				//弾丸をパネルの子に登録
				bullet1.transform.SetParent (panel.transform, false);
				bullet2.transform.SetParent (panel.transform, false);
				bullet3.transform.SetParent (panel.transform, false);


				//プレイヤーの位置の高さで
				//右向きなら右に
				if (transform.rotation.y == 0) {
					bullet1.transform.position = new Vector2 (transform.position.x + 0.2f, -2.65f);
					bullet2.transform.position = new Vector2 (transform.position.x + 0.2f, -2.65f);
					bullet3.transform.position = new Vector2 (transform.position.x + 0.2f, -2.65f);

					//左向きなら左に
				} else {
					bullet1.transform.position = new Vector2 (transform.position.x - 0.2f, -2.65f);
					bullet2.transform.position = new Vector2 (transform.position.x - 0.2f, -2.65f);
					bullet3.transform.position = new Vector2 (transform.position.x - 0.2f, -2.65f);
				}
			}
		}
	}
}
