-- The transfers' folio counters (one row once configured).
CREATE TABLE configuracionmodulotraspasos (
    id                          serial PRIMARY KEY,
    consecutivofolio            int NOT NULL,
    consecutivofoliocancelacion int NOT NULL
);
