namespace Fenrolix.Models.Response
{
    /// <summary>
    /// Базовые поля данных ответа
    /// </summary>
    public class BaseResponseData
    {
    }
}
