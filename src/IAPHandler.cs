using System;

public class IAPHandler {
    public TimeSpan iapPromotionTimeLeft;
    public bool isDoingFirstTimeBonus;
}
