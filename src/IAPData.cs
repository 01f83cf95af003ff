/// <summary>
/// Holds the data for one product. The ID is fixed when the object is built. Title and formatted
/// price stay null until SetInfo sets both at once. GetMessgae joins all three into one line for
/// logging.
/// </summary>
public class IAPData 
{

    private string productID;
    private string title;
    private string formaterPrice;

    public IAPData(string _productID)
    {
        this.productID = _productID;
    }

    public string GetProductID()
    {
        return productID;
    }

    public string GetFormaterPrice()
    {
        return formaterPrice;
    }


    public void SetInfo(string _title, string _formaterPrice)
    {
        this.title = _title;
        this.formaterPrice = _formaterPrice;
    }


    public string GetMessgae()
    {
        return string.Format("productID:{0},title:{1},formaterPrice:{2}", productID, title, formaterPrice);
    }

}
