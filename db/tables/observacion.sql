CREATE TABLE observacion (
    folio   int PRIMARY KEY,
    content text
);
