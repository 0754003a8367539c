/// <summary>
/// Physics layer indices 8 to 23 and sprite sorting layers 1 to 7 are separate numbering spaces.
/// Values in the two sets can repeat.
/// </summary>
public class GameLayer
{
    public const int Player = 8;//玩家
    public const int Enemy = 9;//敌人
    public const int SquadController = 10;//队长
    public const int Trigger = 11;//触发器
    public const int BulletCollideDummy = 12;//子弹碰撞到替身
    public const int BulletCollideReal = 13;//子弹碰撞到本尊
    public const int EnemyInputCollider = 14;//敌人输入碰撞 点击显示属性碰撞层
    public const int Ground = 15;//地面
    public const int Scene = 16;//场景
    public const int Pet = 17;//宠物
    public const int Prop = 18;//道具物品
    public const int OccupyPoint = 19;//占领点 作为角色下面的一个特效脚标存在
    public const int Grass = 20;//草丛层
    public const int HealColliderPlayer = 21;//玩家回血区域碰撞层
    public const int HealColliderEnemy = 22;//敌人回血区域碰撞层
    public const int Wall = 23;//墙

    public const int SpriteLayerBG = 1;//背景 全屏幕图片shader
    public const int SpriteLayerBG2 = 2;//背景 地图美术图片层
    public const int SpriteLayerBG3 = 3;//背景 敌人回血区域特效
    public const int SpriteLayerBG4 = 4;//背景 草地
    public const int SpriteLayerIndicate = 5;//地图指示层1 （玩家）
    public const int SpriteLayerIndicate2 = 6;//地名指示层2 （敌人）
    public const int SpriteLayerActor = 7;

    /// <summary>
    /// The Bit constants are layer masks for raycasts and collision checks, and are derived from
    /// the indices above. Changing an index also changes its mask.
    /// </summary>
    public const int BitPlayer = (1 << Player);
    public const int BitEnemy = (1 << Enemy);
    public const int BitSquad = (1 << SquadController);
    public const int BitEnemyInputCollider = (1 << EnemyInputCollider);
    public const int BitScene = (1 << Scene);
    public const int BitWall = (1 << Wall);
    public const int BitPlayerAndScene = (BitPlayer | BitScene);
}
