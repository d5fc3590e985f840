/*
 * Holds a gift code submission: a product id, the code and a user id, using snake_case field
 * names.
 */
namespace Services
{
    public struct SubmitGiftCode
    {
        public string product_uuid;
        public string giftcode;
        public string user_id;
    }
}
