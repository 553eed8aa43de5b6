public class QualitySetting : SingletonForScripts<QualitySetting>
{
    public bool Blood = true;
}
