// define : Pop window Controller for special offer
public class SpecialOfferPre : UiWindow
{
}
