/*
 * Languages a news item can use, numbered from 0 (English) to 6 (Italian).
 */
namespace Game.Remote
{
    public enum NewsLanguage
    {
        English, Russian, German, French, Spanish, Portuguese, Italian 
    }
} 
