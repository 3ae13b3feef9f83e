/// <summary>
/// Mission link targets: Main is 1 and later members count up, so FriendsMissionPopup is 14.
/// </summary>
public enum MissionSceneLink
{
    Null = 0,
    Main = 1,       
    MainGift,       
    Refill,         
    Frineds,        
    FrinedsEnhancement,
    FrinedsSynthesis,  
    FriendGacha,       
    Dice,              
    LandMark,          
    LandMarkGacha,     
    ShopCon,
    ShopRuby,
    Channel,
    FriendsMissionPopup
}
