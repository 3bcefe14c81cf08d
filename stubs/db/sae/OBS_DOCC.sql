-- SAE stand-in: the notes of the purchase documents and their lines.
CREATE TABLE OBS_DOCC (
    CVE_OBS serial PRIMARY KEY,
    STR_OBS text
);
