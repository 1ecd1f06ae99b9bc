namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// The values of PRODUCT.PRODUCT_TYPE, the same as Product.PROD_MEDICINE and PROD_CHEMISTRY.
    /// </summary>
    public enum ProductType
    {
        MEDICINE = Product.PROD_MEDICINE,
        CHEMISTRY = Product.PROD_CHEMISTRY
    }
}
