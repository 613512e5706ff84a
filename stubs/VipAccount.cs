// 替身：VIP 账户服务（付费账户的查询服务）。这里没有这个服务：对每个序列号都回答未付费。
// 只有测试自己的调用可以把 Paid 设为 true，用来检查首页以外的页码范围。
namespace VipAccount
{
    public static class VipService
    {
        /// <summary>
        ///     只给测试用：为 true 时回答已付费
        /// </summary>
        public static bool Paid;

        /// <summary>
        ///     该序列号的机器是否为付费账户
        /// </summary>
        public static bool IsVip(string strSerialNum)
        {
            return Paid;
        }
    }
}
